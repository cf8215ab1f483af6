/*
 * Drives the death screen. Init must be called first, because Update and OnEnable call the
 * countdown getter. Each frame, Update polls that getter to show the seconds left and enables the
 * revive button only at zero. The player can switch between the main buttons and the embedded
 * ChangeWormPanel. Committing a worm writes it into ConfigManager's current-game fields, then
 * revives at once if the countdown has finished.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using App.Audio;
public class DeadPanel : MonoBehaviour {

    [SerializeField]
    private ChangeWormPanel changeWormPanel;

    [SerializeField]
    private Text nextBirthTimeText;
    [SerializeField]
    private Button nextBirthTimeBtn;
    [SerializeField]
    private Button changeWormBtn;
    [SerializeField]
    private Button homeBtn;

    [SerializeField]
    private Button changeWormPanelCloseButton;
    [SerializeField]
    private Button changeWormPanelCommitButton;

    /// <summary>
    /// Returns the seconds left before revival, and is called every frame. Zero or a negative value
    /// means revival is allowed.
    /// </summary>
    private Func<int> leftNextBirthTimeGetter;
    private Action restartCallback;
    private Action homeCallback;

    private void Awake() {
        changeWormBtn.onClick.AddListener(SetChangeWormStatus);
        nextBirthTimeBtn.onClick.AddListener(delegate { restartCallback(); });
        homeBtn.onClick.AddListener(delegate { homeCallback(); });

        changeWormPanelCloseButton.onClick.AddListener(changeWormPanelCancleBtnOnClick);
        changeWormPanelCommitButton.onClick.AddListener(changeWormPanelCommitBtnOnClick);

        // When online, the home button is hidden here and SetInitStatus never shows it again, so
        // it stays hidden for the panel's lifetime.
        if (ConfigManager.isOnline) {
            homeBtn.gameObject.SetActive(false);
        }
    }

    private void Update() {
        int leftNextBirthTime = leftNextBirthTimeGetter();
        if (leftNextBirthTime > 0) {
            nextBirthTimeText.text = "还有" + leftNextBirthTime + "秒复活";
            nextBirthTimeBtn.interactable = false;
        } else {
            nextBirthTimeText.text = "立即复活";
            nextBirthTimeBtn.interactable = true;
        }
    }
    /// <summary>
    /// Calling Update directly refreshes the countdown text before the first frame, then resets the
    /// panel to the main button view.
    /// </summary>
    void OnEnable() {
        Update();
        SetInitStatus();
    }

    public void Init(Func<int> leftNextBirthTimeGetter, Action restartCallback, Action homeCallback) {
        this.leftNextBirthTimeGetter = leftNextBirthTimeGetter;
        this.restartCallback = restartCallback;
        this.homeCallback = homeCallback;
    }
    private void SetInitStatus() {
        changeWormPanel.gameObject.SetActive(false);
        nextBirthTimeBtn.gameObject.SetActive(true);
        changeWormBtn.gameObject.SetActive(true);
        if (!ConfigManager.isOnline) {
            homeBtn.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Hides all three main buttons, including home, and leaves only the worm picker visible.
    /// </summary>
    private void SetChangeWormStatus() {
        nextBirthTimeBtn.gameObject.SetActive(false);
        changeWormBtn.gameObject.SetActive(false);
        homeBtn.gameObject.SetActive(false);
        changeWormPanel.gameObject.SetActive(true);
    }

    private void changeWormPanelCancleBtnOnClick() {
        CommonAudioMgr.Instance.PlayButton();
        SetInitStatus();
    }
    private void changeWormPanelCommitBtnOnClick() {
        MyWorm worm = changeWormPanel.worm;
        // ConfigManager is updated only when a different worm was picked. Re-committing the
        // current worm changes nothing.
        if (worm.id != ConfigManager.gameWormId) {
            ConfigManager.myWorm = worm;
            ConfigManager.gameWormId = (uint)worm.id;
            ConfigManager.gameWormtypeId = (ushort)worm.wormtype_id;
        }
        CommonAudioMgr.Instance.PlayButton();
        // Invoking onClick runs the listener added in Awake, which calls restartCallback. While
        // time remains, the panel just returns to the main view.
        if (leftNextBirthTimeGetter()<=0) {
            nextBirthTimeBtn.onClick.Invoke();
        } else {
            SetInitStatus();
        }
    }
}

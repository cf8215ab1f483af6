/*
 * Drives the player profile panel. It fills labels, the avatar and an experience bar from
 * ConfigManager.user, and it handles renaming. Enabling the panel turns off the background's
 * finger gestures and calls SetUserData, which fetches the user first if none is cached; disabling
 * gives the gestures back. The rename flow takes its text from GetInpupFieldText and checks the
 * length locally. It then asks the server whether the name is free, and only after that sends the
 * change and updates the cached user, the index panel name and the label.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using System.Collections.Generic;

public class PersonManager : MonoBehaviour {

    GameObject worm_item;
    float worm_item_height;

    public GameObject informationPanel;

    int nums = 11;

    public Image user_header;
    public Text user_name;
    public Text user_level;
    public GameObject progress_bar;//经验条
    public Text worm_nums;
    public Text endless_score;
    public Text endless_skill;
    public Text sweet_score;
    public Text sweet_ranking;

    public Button btn_change_name;
    public Button btn_change_avatar;

    public Button btn_cancle;
    public Button btn_confirm;

    public InputField edit_name;

    string nickname = string.Empty;

    public GameObject changePanel;

    List<Wormtype> myworms = new List<Wormtype>();

    public GameObject visitorPanel;

    public Text person_level_text;

    GameObject soldierFrame;

    UserModel userModle;

    public int posision = 0;
    private int index = 0;

    List<GameObject> itemList = new List<GameObject>();
    // Use this for initialization
    void Start () {
        worm_item = Resources.Load("Perfabs/UIPerfabs/person_worm_item") as GameObject;
        worm_item_height = worm_item.GetComponent<RectTransform>().rect.height;
        informationPanel.SetActive(true);

        // Start runs after the first OnEnable, so SetUserData has already filled the labels by the
        // time the cancel and confirm handlers are wired here.
        ChangeName();

        changePanel.SetActive(false);

	}

    void OnDisable()
    {
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().AddGesture();
    }

    void OnEnable() {
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().RemoveGesture();
        SetUserData();
    }

    void SetUserData() {

        textName.text = string.Empty;

        if (ConfigManager.user == null) {
            ConfigManager.user = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;
        }
        user_name.text = ConfigManager.user.nickname;
        user_level.text = "Lv" + ConfigManager.user.level;
        worm_nums.text = "" + ConfigManager.user.worm_count;
        endless_score.text = "" + ConfigManager.user.innerUser.play_count;
        endless_skill.text = "" + ConfigManager.user.innerUser.normal_month_champion_count;
        // The invite hint is shown only while invite_code is zero or below.
        if (ConfigManager.user.invite_code > 0) {
            invite_tips.gameObject.SetActive(false);
        }
        else {
            invite_tips.gameObject.SetActive(true);
        }
        sweet_score.text = "" + ConfigManager.user.innerUser.ta_all_win_count;
        sweet_ranking.text = "" + ConfigManager.user.innerUser.moba_all_win_count;
        // A missing or empty avatar name falls back to the Mushroom sprite.
        if (ConfigManager.user.avatar != null && ConfigManager.user.avatar.Length > 0)
        {
            user_header.sprite = Resources.Load<Sprite>("Perfabs/MiniMap/Avatar/" + ConfigManager.user.avatar);
        }
        else
        {
            user_header.sprite = Resources.Load<Sprite>("Perfabs/MiniMap/Avatar/Mushroom");
        }

        float newXp = ConfigManager.user.level * 0.001f;

        // Each of these buttons swaps informationPanel for a sub-panel: the rename panel or the
        // child ChangeAvatarPanel.
        btn_change_name.onClick.AddListener(delegate {
            App.Audio.CommonAudioMgr.Instance.PlayButton();
            changePanel.SetActive(true);
            informationPanel.SetActive(false);
        });

        btn_change_avatar.onClick.AddListener(delegate
        {
            App.Audio.CommonAudioMgr.Instance.PlayButton();
            transform.FindChild("ChangeAvatarPanel").gameObject.SetActive(true);
            informationPanel.SetActive(false);
        });

        int nums = ConfigManager.user.xp;
        int level = ConfigManager.user.level;
        // The total xp for level L is floor(1.1 * L^2.8), and the gap to the next level's total is
        // the span of the bar. At level 1 the totals are 1 and 7 (2^2.8 ≈ 6.96, times 1.1 ≈ 7.66),
        // so the span is 6.
        float newlevelXp = (Mathf.FloorToInt(1.1f * (Mathf.Pow(level + 1, 2.8f))) - Mathf.FloorToInt(1.1f * (Mathf.Pow(level, 2.8f))));//新等级提升需要的经验值
        // The label shows total xp over the next level's total, for example 4/7 at level 1.
        person_level_text.text = "" + nums + "/" + Mathf.FloorToInt(1.1f * (Mathf.Pow(level + 1, 2.8f)));//当前经验数/下一级升级所需经验
        float nownums = nums - Mathf.FloorToInt(1.1f * (Mathf.Pow(level, 2.8f)));
        // This is progress within the current level: xp 4 at level 1 gives (4 - 1) / 6 = 0.5, and
        // results above one are capped at 1.
        float number = nownums / newlevelXp;
        if (number > 1)
        {
            number = 1;
        }
        progress_bar.transform.GetComponent<LoadProgress>().ProgressValue = number;
        
    }

    /// <summary>
    /// Opens the visitor code view in place of informationPanel.
    /// </summary>
    public void BtnVisitorCode() {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        visitorPanel.SetActive(true);
        informationPanel.SetActive(false);
    }

    void ChangeName() {

        btn_cancle.onClick.AddListener(delegate {
            App.Audio.CommonAudioMgr.Instance.PlayButton();
            changePanel.SetActive(false);
            RemoveBlack();
        });

        btn_confirm.onClick.AddListener(delegate
        {
            App.Audio.CommonAudioMgr.Instance.PlayButton();
            // Names must be 1 to 8 characters long. nickname is written only by GetInpupFieldText,
            // so a field that was never edited still holds the empty default and is rejected here.
            if (nickname.Length < 1 || nickname.Equals(string.Empty))
            {
                Utils.ShowDialogCommon(Localization.Instance.NameNotNull,GameObject.Find("MainCanvas"));
                return;
            }
            if (nickname.Length > 8)
            {
                Utils.ShowDialogCommon(Localization.Instance.NameLength, GameObject.Find("MainCanvas"));
                return;
            }
            // The loading overlay stays up across both requests and is closed on each reply path.
            Utils.ShowLoading();
            // Two steps: the availability check must return 200 before ChangeName is sent.
            StartCoroutine(NetWorkUtils.nickNameIsExist(PlayerPrefsMgr.DeviceId, nickname, new NetWorkUtils.NetworkCompletion(delegate(string response)
            {
                JsonData data = JsonMapper.ToObject(response);
                int code = (int)data["code"];
                if (code == 200)
                {
                    StartCoroutine(NetWorkUtils.ChangeName(nickname,new NetWorkUtils.NetworkCompletion(delegate(string response2){
                        JsonData responseData = JsonMapper.ToObject(response2);
                        int resCode = (int)responseData["code"];
                        Utils.CloseLoading();
                        if (resCode == 200)
                        {
                            changePanel.SetActive(false);
                            user_name.text = nickname;
                            ConfigManager.nickname = nickname;
                            // The user is fetched again so the cached copy carries the new name,
                            // alongside ConfigManager.nickname and the index panel label.
                            ConfigManager.user = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;
                            
                            GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().indexName.text = nickname;

                            Utils.ShowDialogCommon(Localization.Instance.ChangeSuccess, GameObject.Find("MainCanvas"));
                            RemoveBlack();
                        }
                        else
                        {
                            string msg = (string)responseData["msg"];
                            Utils.ShowDialogCommon(msg, GameObject.Find("MainCanvas"));
                        }
                    })));
                }
                else {
                    Utils.CloseLoading();
                    Utils.ShowDialogCommon(Localization.Instance.NameOccupation, GameObject.Find("MainCanvas"));
                }
            })));
        });
    }

    public void GetInpupFieldText(string name)
    {
        this.nickname = name;
    }

    public void CloseButtonAction()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        RemoveBlack();
    }

    /// <summary>
    /// Hides the mask on the parent and deactivates this panel, then reactivates the child Panel so
    /// it is showing the next time the profile opens.
    /// </summary>
    public void RemoveBlack()
    {
        Utils.DisappearBlackMaskPanel(this.transform.parent);
        this.transform.gameObject.SetActive(false);
        this.transform.Find("Panel").gameObject.SetActive(true);
    }

    public Text textName;

    public Image invite_tips;
}

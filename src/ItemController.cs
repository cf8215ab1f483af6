/*
 * Drives one item button in the HUD. SetId chooses the item type and its icon. Every frame, Update
 * re-fetches the player's character, looks the item up in its SkillManager, locks or unlocks the
 * button by an HP threshold, and draws the cooldown fill. A click is refused while locked outside
 * Normal mode or while cooling down; otherwise OnUseItem receives the type id. Holding the button
 * shows the type's name and description in skillInfoPanel.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using App.UIComponents.CommonUI;

public class ItemController : MonoBehaviour
{
    [SerializeField]
    private Button button;

    [SerializeField]
    private Image mask;

    [SerializeField]
    private Image bottom;

    [SerializeField]
    private Image itemImage;
    [SerializeField]
    private Image light;

    [SerializeField]
    private GameObject Lock;
    private GameController gameController;
    public System.Action<byte> OnUseItem;
    private byte itemtypeId;
    private Sprite bottomDefaultSprite;
    private Worm worm;
    private Item item;
    /// <summary>
    /// itemLock is whether the button is currently locked, while ItemLock is the HP threshold it is
    /// compared against.
    /// </summary>
    private bool itemLock = true;
    private int ItemLock;
    private bool useItemLock = true;
    [SerializeField]
    public SkillInfo skillInfoPanel;

    void Awake()
    {
        button.onClick.AddListener(OnClick);
        gameController = GameObject.Find("MainController").GetComponent<GameController>();
        bottomDefaultSprite = bottom.sprite;
        light.gameObject.SetActive(false);
    }
    private void Start()
    {
        if(!ConfigManager.isOnline)
        {
            // When offline, the mask stops catching raycasts, so touches reach the button beneath
            // it.
            mask.raycastTarget = false;
        }
        if (useItemLock)
        {
            // The threshold is chosen by GameObject name, so only "Item1Button" and "Item2Button"
            // get one; any other name keeps 0.
            if (gameObject.name.Equals("Item1Button"))
            {
                ItemLock = ConfigManager.itemlock_0;
            }
            if (gameObject.name.Equals("Item2Button"))
            {
                ItemLock = ConfigManager.itemlock_1;
            }
        }
        gameObject.GetComponent<RepeatButton>().onPress.AddListener(LongPress);
        gameObject.GetComponent<RepeatButton>().onRelease.AddListener(Release);
    }
    void Update()
    {
        this.worm = gameController.GetCharacter();
        // If the cached controller returns no character, the controller is looked up again by name
        // and asked once more.
        if (this.worm == null)
        {
            gameController = GameObject.Find("MainController").GetComponent<GameController>();
            this.worm = gameController.GetCharacter();
        }

        item = this.worm.SkillManager.GetItemById(itemtypeId);
        if (ConfigManager.isOnline)
        {
            // Unlocking happens only online, and only when HP is strictly above the threshold and
            // skills are not silenced.
            if (itemLock && this.worm.Hp > ItemLock && !this.worm.IsSilenceSkill())
            {
                itemLock = false;
                Lock.SetActive(false);
            }
        }
        // The button relocks on character death, on silence, or when HP falls below the threshold.
        // With a threshold of 50, HP 50 neither unlocks nor relocks it.
        if ((ConfigManager.gameStatus == GameStatus.GameCharacteDead && !itemLock) || (this.worm.IsSilenceSkill() || this.worm.Hp < ItemLock))
        {
            itemLock = true;
            Lock.SetActive(true);
        }
        if (item != null && item.Status == 1)
        {
            light.gameObject.SetActive(false);
            bottom.sprite = bottomDefaultSprite;
            mask.color = new Color(.5F, .5F, .5F);
            itemImage.color = new Color(.5F, .5F, .5F);
            mask.fillClockwise = true;
            // Status 1 is treated as cooling down, and the fill is elapsed time over CDTime: 3000
            // ms elapsed of a 10000 ms cooldown gives 0.3.
            mask.fillAmount = (float)(Helps.GetUnifiedTime() - item.BeginTime) / (float)item.CDTime;
        }
        else
        {
            light.gameObject.SetActive(false);
            mask.color = new Color(1, 1, 1);
            itemImage.color = new Color(1, 1, 1);
            bottom.sprite = bottomDefaultSprite;
            mask.fillAmount = 1;
        }
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetId(byte itemtypeId)
    {
        // A zero id, or a character that cannot be controlled, hides the button instead.
        if (itemtypeId != 0 && gameController.GetCharacter().canControl)
        {
            gameObject.SetActive(true);
            // The icon is loaded from Resources at "SkillUI/" followed by the numeric id, for
            // example "SkillUI/3".
            Sprite sprite = Resources.Load<Sprite>("SkillUI/" + itemtypeId);
            this.itemtypeId = itemtypeId;
            this.itemImage.sprite = sprite;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void OnClick()
    {
        if(itemLock && ConfigManager.gameMode != GameMode.Normal)
        {
            CommonUIMgr.Instance.FloatInfo("HP到达"+ItemLock+"才能使用该技能！");
            return;
        }

        if (OnUseItem != null)
        {
            if (item != null && item.Status == 1)
            {
                // This is the remaining cooldown in milliseconds; for example, 2340 is shown with
                // one decimal as 2.3 seconds.
                long time = item.BeginTime + item.CDTime - Helps.GetUnifiedTime();
                if (time > 0)
                {
                    string ms = ((double)time / 1000).ToString("f1");
                    CommonUIMgr.Instance.FloatInfo("技能冷却中(" + ms + "s)");
                    return;
                }
            }

            OnUseItem(itemtypeId);
        }
    }

    private void LongPress()
    {
        // First throws if no configured item type has the current id.
        Itemtype itemtype = ConfigManager.itemtypes.First(j => j.id == this.itemtypeId);
        skillInfoPanel.SetTitle(itemtype.name_zh);
        skillInfoPanel.SetContent(itemtype.introduction_zh);
        skillInfoPanel.SetHideTime(0);
        skillInfoPanel.gameObject.SetActive(true);
    }

    private void Release()
    {
        skillInfoPanel.gameObject.SetActive(false);
    }
}

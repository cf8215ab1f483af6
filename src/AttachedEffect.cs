/*
 * Shows the current character's active buffs as a row of icons under a scroll view while a
 * non-tutorial game is running. About every 0.1 seconds Update destroys the old icons and copies
 * the skill manager's buff list. It then drops later buffs whose ItemtypeId repeats an earlier
 * one, maps each remaining spriteName to a sprite, and builds one prefab icon per match through
 * CreateItem. Each icon's mask shows the share of buff time left, and pressing the icon fills and
 * shows the info panel. Start must run first, since it finds the controller and loads the icon
 * prefab.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AttachedEffect : MonoBehaviour
{
    public ScrollRect scrollRect;
    public GameObject content;

    private GameObject effect_item;

    private Vector2 contentSize;
    private float task_item_width;
    private float task_item_height;

    //添加一个列表
    private List<GameObject> itemList = new List<GameObject>();

    private Worm worm;

    private SkillManager skillManager;

    private List<Buff> typeList = new List<Buff>();
    private List<Buff> newTypeList = new List<Buff>();
    private bool isType = false;

    //定义贴图
    public Sprite chaofeng;
    public Sprite chenmo;
    public Sprite cuoluan;
    public Sprite kongju;
    public Sprite jiansu;
    public Sprite jingong;
    public Sprite jinzhi;
    public Sprite zhongdu;
    public Sprite zixuan;
    public Sprite zuzhou;
    private Sprite tempSprite;

    private static Dictionary<string, int> jt;

    //Info panel
    public SkillInfo skillInfoPanel;
    
    private GameController controller;

    /// <summary>
    /// Cached Alive flag. Once it reads false, Update clears the icons and sets it back to true so
    /// the next frame reads Alive again; the icons are therefore cleared every frame the character
    /// stays dead.
    /// </summary>
    private bool wormisLive = true;
    /// <summary>
    /// Seconds since the last rebuild. Starting at .1f does not pass the strict &gt; .1f test, so
    /// the first rebuild waits one frame: .1 + .016 = .116 on the next check.
    /// </summary>
    private float i = .1f;

    // Use this for initialization
    void Start()
    {
        if (ConfigManager.gameMode != GameMode.Tutorial)
        {
            effect_item = Resources.Load<GameObject>("Perfabs/AttachedItem");
        }

        controller = GameObject.Find("MainController").GetComponent<GameController>();
    }


    // Update is called once per frame
    void Update()
    {
        Worm worm = controller.GetCharacter();
        if(worm != null && wormisLive)
        {
            wormisLive = controller.GetCharacter().Alive;
        }

        if (!wormisLive)
		{
			wormisLive = true;
            //Destory All effect icon
            DeleteEffectItem();
		}
        if (ConfigManager.gameStatus == GameStatus.GameBegin && ConfigManager.gameMode != GameMode.Tutorial)
        {
            if (i > .1f)
            {
                isType = false;
                i = 0.0f;
                if (worm != null)
                {
                    skillManager = worm.SkillManager;
                    DeleteEffectItem();
                    typeList.Clear();
                    newTypeList.Clear();
                    // The buffs are copied so getNewList removes duplicates from typeList, not
                    // from usingBuffs. Because getNewList returns its argument, newTypeList then
                    // names the same list as typeList.
                    int count = skillManager.usingBuffs.Count;
                    // This loop counter is a local that hides the timer field i; the timer
                    // increment below still updates the field.
                    for (int i = 0; i < count; i++)
                    {
                        typeList.Add(skillManager.usingBuffs[i]);
                    }
                    newTypeList = getNewList(typeList);
                    for (int j = 0; j < newTypeList.Count; j++)
                    {
                        CheckBuffType(newTypeList[j]);
                    }
                }
            }
            i += Time.deltaTime;
        }
    }

    /// <summary>
    /// Names not listed here, including an empty one, leave tempSprite null and create no icon.
    /// </summary>
    private void CheckBuffType(Buff buff)
    {
        switch (buff.spriteName)
        {
            case "chenmo":
                tempSprite = chenmo;
                break;
            case "zuzhou":
                tempSprite = zuzhou;
                break;
            case "chaofeng":
                tempSprite = chaofeng;
                break;
            case "zixuan":
                tempSprite = zixuan;
                break;
            case "zhongdu":
                tempSprite = zhongdu;
                break;
            case "cuoluan":
                tempSprite = cuoluan;
                break;
            case "jingong":
                tempSprite = jingong;
                break;
            case "jinzhi":
                tempSprite = jinzhi;
                break;
            case "jianshu":
                tempSprite = jiansu;
                break;
            case "kongju":
                tempSprite = kongju;
                break;
            default:
                tempSprite = null;
                break;
        }
        if (tempSprite != null)
        {
            CreateItem(tempSprite, buff);
        }
    }
    /// <summary>
    /// Removes, in place, buffs whose ItemtypeId matches an earlier entry, so one icon shows per type.
    /// Returns the same list object.
    /// </summary>
    public List<Buff> getNewList(List<Buff> list)
    {
        for (int i = 0; i < list.Count - 1; i++)
        {
            // j runs downward, so RemoveAt only shifts entries that were already checked. Example:
            // ids A,B,A,A become A,B after i=0, and the outer loop then stops because Count-1 is
            // 1.
            for (int j = list.Count - 1; j > i; j--)
            {
                if (list[j].ItemtypeId == list[i].ItemtypeId)
                {
                    list.RemoveAt(j);
                }
            }
        }
        return list;
    }

    private void CreateItem(Sprite imgSprite, Buff buff)
    {
        //Create AttachedItem and add event on it for onTouched.
        GameObject go = Instantiate(effect_item);
        go.name = imgSprite.name;
        itemList.Add(go);
        // SetParent keeps world scale by default, so the local scale is set back to 1 afterwards.
        go.transform.SetParent(content.transform);
        go.transform.localScale = new Vector3(1, 1, 1);
        go.GetComponent<Image>().sprite = imgSprite;

        // From the seventh icon on, both heights become 170; nothing here shrinks them again.
        if(itemList.Count > 6)
		{
            scrollRect.GetComponent<RectTransform>().sizeDelta = new Vector2(scrollRect.GetComponent<RectTransform>().sizeDelta.x, 170f);
		    content.GetComponent<RectTransform>().sizeDelta = new Vector2(content.GetComponent<RectTransform>().sizeDelta.x, 170f);
		}

        //Add event to the go
        RepeatButton btn = go.GetComponent<RepeatButton>();
        btn.interval = 0f;//We dont need repeat
        btn.onPress.AddListener(delegate()
        {
            //Set the context
            skillInfoPanel.SetTitle(buff.buffTitle);
            skillInfoPanel.SetContent( buff.buffDes);
            skillInfoPanel.SetHideTime(Helps.GetUnifiedTime() + 3000);

            //Activate the panel
            skillInfoPanel.gameObject.SetActive(true);
        });

        // Share of the buff time left: BeginTime 1000, EndTime 5000 and now 2000 give 1 -
        // 1000/4000 = 0.75.
        float fillAmount = 1 - ((float)(Helps.GetUnifiedTime() - buff.BeginTime)) / ((float)(buff.EndTime - buff.BeginTime));
        go.transform.FindChild("mask").GetComponent<Image>().fillAmount = fillAmount;
    }

    private void DeleteEffectItem()
    {
        for(int i = 0; i < itemList.Count; i++)
		{
            Destroy(itemList[i]);
		}
        itemList.Clear();
    }
}

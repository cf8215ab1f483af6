/*
 * Runs the pre-match worm selection screen. Start sets a deadline, starts the countdown coroutine,
 * loads the player's worms and, through InitScroll, builds one grid item per worm. It also
 * preselects the first worm. Clicking an item stores its position in index, updates chooseWormId
 * and wormTypeId, redraws the stat bars and skill icons through ReloadData, and in online mode
 * pushes the choice to the online controller right away. Stat bars are scaled against min/max
 * ranges that ShopPanelConfig gathers beforehand by building a throwaway Worm for each owned worm.
 * The match is launched either by the start button or by the countdown running out, and in Moba
 * and TA modes map-info events fill the teammate slots.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using LitJson;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class ChooseWorm : MonoBehaviour
{
    public GameObject scrollRect;
    public GameObject content;
    /// <summary>
    /// Prefab loaded once in InitScroll and cloned by CreateItem for each worm.
    /// </summary>
    private GameObject rank_item;
    /// <summary>
    /// Size of the content as laid out before any items are added; CreateItem compares it against
    /// the height the rows need.
    /// </summary>
    private Vector2 contentSize;
    private float rank_item_height;
    /// <summary>
    /// Items in the same order as myWorm.worms, so a worm's position in that array is both its list
    /// position and the item's GameObject name.
    /// </summary>
    public List<GameObject> itemList = new List<GameObject>();
    private MyWormStruct myWorm;
    /// <summary>
    /// -1 means nothing is chosen, and the start button ignores clicks while it holds -1;
    /// InitScroll sets it to the first worm's id.
    /// </summary>
    private int chooseWormId = -1;
    public GameObject groupObject;
    public Image group_border;
    public Image single_border;
    public Text timmer;
    public Image chooseworm;
    /// <summary>
    /// Tells SetNatures which min/max pair to scale a value against; Speed is 1 and the others
    /// follow as 2, 3 and 4.
    /// </summary>
    private enum WormNatureType
    { 
        Speed = 1,
        Length,
        Width,
        Magnet

    }
    /// <summary>
    /// Length of the countdown; Start multiplies it by 1000 and adds it to the current time.
    /// </summary>
    public long totalSeconds = 5;
    public Transform propertyPanel;
    /// <summary>
    /// Number of grid rows at three items per row, kept as a float for the size arithmetic in
    /// CreateItem.
    /// </summary>
    private float scrollHeight;
    private int myWormsNums;    
    private int wormTypeId;
    /// <summary>
    /// Position of the selected worm, used for myWorm.worms, itemList and wormTypeList alike, so
    /// these lists are expected to line up entry for entry.
    /// </summary>
    private int index;   
    public Button startGame;
    public List<GameObject> groupList = new List<GameObject>();
    /// <summary>
    /// Despite its name this holds an absolute deadline, in the same millisecond units as
    /// Helps.GetUnifiedTime.
    /// </summary>
    private long leaveSeconds;
    private bool onCountDown = false;    
    public Image meAvatar;
    /// <summary>
    /// Each Max starts at 0 and each Min at 999999, so the first worm measured replaces both;
    /// GetMaxAndMinNatureValue only ever widens these ranges.
    /// </summary>
    float speedMax =0; float speedMin = 999999;
    float magnetMax=0;  float magnetMin = 999999;
    float lengthMax=0;  float lengthMin = 999999;
    float collisionMax=0; float collisionMin = 999999;
    private long time = 0;

    /// <summary>
    /// Set once the match is launched; it stops MapInfoCallBack from touching the roster and keeps
    /// the countdown from launching a second time.
    /// </summary>
    private bool isStartGame = false;

    private float spceHeight;

    /// <summary>
    /// One Wormtype per entry of ConfigManager.myWormList.worms, in that order, rebuilt by
    /// ShopPanelConfig.
    /// </summary>
    private List<Wormtype> wormTypeList = new List<Wormtype>();

    public Sprite touxiang;
    public Sprite touxianghui;
    public Sprite ziji;
    public Text textName;
    /// <summary>
    /// Indexed by star_level - 1, so star level 1 uses element 0.
    /// </summary>
    public Sprite[] startSprite;

    /// <summary>
    /// Normal and Timing modes have no team, so the team slots are hidden and the worm grid is
    /// moved and enlarged into the freed space. Analytics events are only sent when the environment
    /// string is "production".
    /// </summary>
    void Awake()
    {        
        if ( ConfigManager.gameMode == GameMode.Normal || ConfigManager.gameMode == GameMode.Timing )
        {
            group_border.gameObject.SetActive(false);
            single_border.gameObject.SetActive(true);
            groupObject.SetActive(false);
            scrollRect.GetComponent<RectTransform>().anchoredPosition = new Vector2(-266f, -145f);
            scrollRect.GetComponent<RectTransform>().sizeDelta = new Vector2(674f, 520f);
            chooseworm.GetComponent<RectTransform>().anchoredPosition = new Vector2(-268f, 275f);

            if ( ConfigManager.currentEnvriment.Equals("production") )
            {
                if ( ConfigManager.gameMode == GameMode.Normal )
                {
                    Umeng.Analytics.Event("play_wujin");
                }
                else if ( ConfigManager.gameMode == GameMode.Timing )
                {
                    Umeng.Analytics.Event("play_timing");
                }
                else
                {
                    Umeng.Analytics.Event("play_alone");
                }
            }
                
        }
        else if ( ConfigManager.currentEnvriment.Equals("production") )
        {
            Umeng.Analytics.Event("play_moba");
        }
    }

    /// <summary>
    /// The deadline is fixed before the worm list is built. The time spent loading worms therefore
    /// counts against the countdown.
    /// </summary>
    void Start()
    {
        onCountDown = true;
        time = Helps.GetUnifiedTime();
        // Example: time 1,000,000 and totalSeconds 5 give a deadline of 1,005,000.
        leaveSeconds = time + totalSeconds * 1000;
        StartCoroutine(DoCountDown());
        myWorm = NetWorkUtils.GetMyWorms();
        InitScroll();
        // Only Moba and TA modes subscribe to roster updates from the online controller's message
        // handler.
        if ( ConfigManager.gameMode == GameMode.Moba )
        {
            GameObject.Find("MainController").GetComponent<OnlineGameController>().gameRpc.gameMessageHandler.OnMobaMapInfo += MapInfoCallBack;

        } else if ( ConfigManager.gameMode == GameMode.TA ) {

            GameObject.Find("MainController").GetComponent<OnlineGameController>().gameRpc.gameMessageHandler.OnTAMapInfo += TaInfoCallBack;

        } 

    }
    /// <summary>
    /// Roster updates stop once the match has launched.
    /// </summary>
    public void MapInfoCallBack(MobaMapInfo mapInfo)
    {
        if ( ConfigManager.gameMode == GameMode.Moba && ! isStartGame && gameObject != null ) 
        {
            SetGroupList ( mapInfo.players );
        }
    }
    /// <summary>
    /// Unlike MapInfoCallBack, this applies every update regardless of mode or launch state.
    /// </summary>
    public void TaInfoCallBack(TAMapInfo taInfo)
    {
        SetGroupList(taInfo.players);
    }
    
    /// <summary>
    /// Filters the players down to this user's team and fills groupList slots in that order, so
    /// groupList needs at least as many slots as there are teammates. myGroupList is cleared before
    /// and after, which makes it scratch space here.
    /// </summary>
    private void SetGroupList(Player[] players)
    {
        int length = players.Length;
        myGroupList.Clear();
        for (int i = 0; i < length; i ++) 
        {
            if (ConfigManager.gameTeamId == players[i].teamId) 
            {
                myGroupList.Add ( players[i] );
            }
        }
        for (int i = 0; i < myGroupList.Count; i ++) 
        {
            groupList[i].SetActive(true);
            if (myGroupList[i].uid == PlayerPrefsMgr.Uid) 
            {
                groupList[i].GetComponent<Image>().sprite = ziji;
                // From here on, worm choices in the grid update this slot's image instead of the
                // inspector-assigned one.
                this.meAvatar = groupList[i].transform.GetChild(1).GetComponent<Image>();
                groupList[i].transform.FindChild("Text").GetComponent<Text>().text = ConfigManager.wormtypes[wormTypeId].name_zh;
            } else 
            {
                // A wormtypeId of 0 leaves the teammate's slot as it was, with no icon and no
                // label change.
                int id = myGroupList[i].wormtypeId;
                if (id > 0)
                { 
                    groupList[i].transform.GetChild(0).gameObject.SetActive(true);
                    groupList[i].transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/wormsmall/worm/" + ConfigManager.wormtypes[id].name_en);
                    groupList[i].transform.FindChild("Text").GetComponent<Text>().text = ConfigManager.wormtypes[id].name_zh;
                }
            }
        }
        myGroupList.Clear();

    }
    /// <summary>
    /// Same filtering as SetGroupList, but teammates are labelled with their player name, and this
    /// user's own slot gets no label.
    /// </summary>
    private void InitGroup(MobaMapInfo mapInfo)
    {
        int length = mapInfo.players.Length;
        myGroupList.Clear();
        for (int i = 0; i < length; i ++) 
        {
            if (ConfigManager.gameTeamId == mapInfo.players[i].teamId) 
            {
                myGroupList.Add ( mapInfo.players[i] );
            }
        }
        for (int i = 0; i < myGroupList.Count; i ++) 
        {
            groupList[i].SetActive(true);
            if (myGroupList[i].uid == PlayerPrefsMgr.Uid) 
            {
                groupList[i].GetComponent<Image>().sprite = ziji;
                this.meAvatar = groupList[i].transform.GetChild(1).GetComponent<Image>();
            } else 
            {
                int id = myGroupList[i].wormtypeId;
                if (id > 0)
                { 
                    groupList[i].transform.GetChild(0).gameObject.SetActive(true);
                    groupList[i].transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/wormsmall/worm/" + ConfigManager.wormtypes[id].name_en);
                    groupList[i].transform.FindChild("Text").GetComponent<Text>().text = myGroupList[i].name;
                }
            }
        }
        myGroupList.Clear();
    }
    public List<Player> myGroupList = new List<Player>();
    public int grouplength;
    /// <summary>
    /// Unlike SetGroupList, this keeps myGroupList filled afterwards and records the player count
    /// across all teams in grouplength. It neither activates slots nor treats this user's slot
    /// differently.
    /// </summary>
    public void SetGroup(MobaMapInfo mapInfo)
    {
        myGroupList.Clear();
        grouplength = mapInfo.players.Length;
        for (int i = 0; i < grouplength; i ++) 
        {
            if (ConfigManager.gameTeamId == mapInfo.players[i].teamId) 
            {

                myGroupList.Add ( mapInfo.players[i] );
            }
        }
        for (int i = 0; i < myGroupList.Count; i ++) 
        {
            int id = myGroupList[i].wormtypeId;  
            print ( "--------------ConfigManager.wormtypes[id].name_en:" + ConfigManager.wormtypes[id].name_en ); 
            if (id > 0)
            { 
                groupList[i].transform.GetChild(0).gameObject.SetActive(true);
                groupList[i].transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/wormsmall/worm/" +  ConfigManager.wormtypes[id].name_en);
                groupList[i].transform.FindChild("Text").GetComponent<Text>().text = ConfigManager.wormtypes[id].name_zh;
            }
        }
    }
    /// <summary>
    /// Requires at least one worm, because the first worm is read unconditionally below.
    /// </summary>
    private void InitScroll()
    {
        contentSize = content.GetComponent<RectTransform>().sizeDelta;
        rank_item = Resources.Load("Perfabs/ChooseWormPrefab/ChooseWormItem") as GameObject;
        rank_item_height = content.GetComponent<GridLayoutGroup>().cellSize.y;
        spceHeight = content.GetComponent<GridLayoutGroup>().spacing.y;
        myWormsNums = myWorm.worms.Length;
        // Ceiling division: 7 worms give 7/3 = 2 with remainder 1, so 3 rows; 6 worms give exactly
        // 2.
        if (myWormsNums % 3 != 0)
        {
            scrollHeight = (myWormsNums / 3) + 1;
        }
        else
        {
            scrollHeight = myWormsNums / 3;
        }
        // The start button copies the choice into ConfigManager, hides this panel and spawns the
        // worm through the standalone or online controller. Only the offline path sets
        // ConfigManager.myWorm here.
        startGame.onClick.AddListener(() =>
            {
                App.Audio.CommonAudioMgr.Instance.PlayButton();
                if ( chooseWormId == -1 ) return;
                isStartGame = true;
                LoginIM();
                ConfigManager.gameWormId = (uint)chooseWormId;
                // Deactivating the GameObject also stops the DoCountDown coroutine, so the
                // countdown cannot fire after a manual start.
                gameObject.SetActive(false);
                if ( !ConfigManager.isOnline )
                {
                    ConfigManager.myWorm = myWorm.worms[index];
                    GameObject.Find("MainController").GetComponent<StandaloneGameController>().NewWorm();

                } else {

                    GameObject.Find("MainController").GetComponent<OnlineGameController>().SetWormId();
                    GameObject.Find("MainController").GetComponent<OnlineGameController>().NewWorm();
                    ConfigManager.gameStatus = GameStatus.GameBegin;

                } 

                GameObject.Find("Canvas").transform.Find("GameHub").Find("Common").Find("TouchInput").GetComponent<TouchInput>().SetHideStick();

            });
       
         
        // index is still 0 at this point, so the highlight, avatar and stats set below all
        // describe this first worm.
        chooseWormId = myWorm.worms[0].id;
        wormTypeId = myWorm.worms[0].wormtype_id;
        for ( int i = 0; i < myWormsNums; i ++)
        {
            CreateItem(i, myWorm.worms[i]);
        }
        itemList[index].GetComponent<Image>().sprite = touxiang;
        itemList[index].gameObject.transform.FindChild("name").GetComponent<Text>().color = Color.white;
        ConfigManager.gameWormId = (ushort)myWorm.worms[index].id;
        if ( ConfigManager.isOnline )
        {
            GameObject.Find("MainController").GetComponent<OnlineGameController>().SetWormId();
        }


        // A wormtype_id of 0 uses a fixed sprite instead of a wormtypes lookup.
        if (myWorm.worms[index].wormtype_id == 0) 
        {
            meAvatar.sprite = Resources.Load<Sprite>("shop/wormsmall/worm/green");
        } else 
        {
            meAvatar.sprite = Resources.Load<Sprite>("shop/wormsmall/worm/" + ConfigManager.wormtypes[myWorm.worms[index].wormtype_id].name_en);
        }
        // Must run before ReloadData: it builds wormTypeList and fills the min/max ranges that
        // SetNatures divides by.
        ShopPanelConfig();
        ReloadData(wormTypeList[index]);

        
    }
    /// <summary>
    /// The null check keeps a second launch from adding a second IMManager to the Canvas.
    /// </summary>
    private void LoginIM()
    {
        if ( ConfigManager.isOnline && GameObject.Find("Canvas").GetComponent<IMManager>() == null )
        {
            GameObject.Find("Canvas").AddComponent<IMManager>();
        }
    }

    /// <summary>
    /// myWormID maps a worm type id to a position in myWormList.worms. If the type is not owned, hp
    /// stays -1, and ReloadNaturePanel turns that into 10.
    /// </summary>
    private void ReloadData(Wormtype type)
    {
        //物种的hp
        int hp = -1;
        int findWormId = -1;
        MyWorm worm;
        if (ConfigManager.myWormList.myWormID.TryGetValue(type.id, out findWormId))
        {
            worm = ConfigManager.myWormList.worms[findWormId];
            hp = ConfigManager.myWormList.worms[findWormId].hp;
        }
        else
        { 
            worm = new MyWorm();
        }
        ReloadNaturePanel(hp, type);
        // Skill slots are only ever switched on when a type matches. The hide steps after the loop
        // are what clear a slot left visible by the previously shown worm type; when both match,
        // both stay shown.
        int flag =  0;
        foreach (Itemtype itemtype in ConfigManager.itemtypes)
        {
            if (itemtype.id.Equals(type.itemtype_1_id))
            {
                flag++;
                transform.FindChild("SkillPanel").Find("Skill").FindChild("Skill1").gameObject.SetActive(true);
                transform.FindChild("SkillPanel").Find("Skill").FindChild("Skill1").GetComponent<Image>().sprite = Resources.Load<Sprite>("SkillUI/" + itemtype.id);
                transform.FindChild("SkillPanel").Find("Skill").FindChild("Skill1").FindChild("Name").GetComponent<Text>().text = itemtype.name_zh;
            }
            if (itemtype.id.Equals(type.itemtype_2_id))
            {
                flag++;
                transform.FindChild("SkillPanel").Find("Skill").FindChild("Skill2").gameObject.SetActive(true);
                transform.FindChild("SkillPanel").Find("Skill").FindChild("Skill2").GetComponent<Image>().sprite = Resources.Load<Sprite>("SkillUI/" + itemtype.id);
                transform.FindChild("SkillPanel").Find("Skill").FindChild("Skill2").FindChild("Name").GetComponent<Text>().text = itemtype.name_zh;
            }
        }
        // With one match, the skill that did not match is hidden.
        if (flag == 0)
        {
            transform.FindChild("SkillPanel").FindChild("Skill").Find("Skill1").gameObject.SetActive(false);
            transform.FindChild("SkillPanel").FindChild("Skill").Find("Skill2").gameObject.SetActive(false);
        }
        else if (flag == 1)
        {
            // Array.Exists repeats the search for itemtype_1_id. If it is found, slot 1 was the
            // match and Skill2 is hidden; otherwise Skill1 is hidden.
            transform.FindChild("SkillPanel").FindChild("Skill").Find(System.Array.Exists(ConfigManager.itemtypes, t => t.id.Equals(type.itemtype_1_id)) ? "Skill2" : "Skill1").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Swaps the skill icons for the description panel. If no item type matches, the panel keeps
    /// whatever text it showed before.
    /// </summary>
    public void Skill1Click()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        transform.FindChild("SkillPanel").FindChild("Skill").gameObject.SetActive(false);
        transform.FindChild("SkillPanel").FindChild("skillDes").gameObject.SetActive(true);
        foreach (Itemtype itemtype in ConfigManager.itemtypes)
        {
            
            if (itemtype.id.Equals(wormTypeList[index].itemtype_1_id))
            {
                transform.FindChild("SkillPanel").FindChild("skillDes").FindChild("Description").GetComponent<Text>().text = itemtype.introduction_zh;
            }
        }
    }
    public void Skill2Click()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        transform.FindChild("SkillPanel").FindChild("Skill").gameObject.SetActive(false);
        transform.FindChild("SkillPanel").FindChild("skillDes").gameObject.SetActive(true);
        foreach (Itemtype itemtype in ConfigManager.itemtypes)
        {

            if (itemtype.id.Equals(wormTypeList[index].itemtype_2_id))
            {
                transform.FindChild("SkillPanel").FindChild("skillDes").FindChild("Description").GetComponent<Text>().text = itemtype.introduction_zh;
            }
        }
    }
    /// <summary>
    /// Undoes Skill1Click and Skill2Click by showing the icons again.
    /// </summary>
    public void CloseDes()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        transform.FindChild("SkillPanel").FindChild("Skill").gameObject.SetActive(true);
        transform.FindChild("SkillPanel").FindChild("skillDes").gameObject.SetActive(false);
    }

    /// <summary>
    /// The name parameter is the worm's array position; it is stored as the GameObject name so the
    /// click handler can recover it with int.Parse.
    /// </summary>
    public void CreateItem(int name, MyWorm worm)
    {
        GameObject rank = GameObject.Instantiate(rank_item) as GameObject;
        rank.name = "" + name;
        itemList.Add(rank);
        // Reparenting under the scaled UI keeps the clone's world scale, so the local scale is
        // reset to 1 right after.
        rank.transform.parent = content.transform;
        rank.transform.localScale = new Vector3(1, 1, 1);
        if (worm.wormtype_id == 0)
        {
            // A wormtype_id of 0 uses the skins entry under key 9; any other type uses the first
            // skin whose wormtype_id equals the type's id.
            rank.transform.FindChild("avatar").GetComponent<Image>().sprite = ConfigManager.skins[9].head;
        }
        else
        {
            rank.transform.FindChild("avatar").GetComponent<Image>().sprite = ConfigManager.skins.Values.FirstOrDefault(j => j.wormtype_id == ConfigManager.wormtypes[worm.wormtype_id].id).head;
        }
        rank.transform.FindChild("name").GetComponent<Text>().text = ConfigManager.wormtypes[worm.wormtype_id].name_zh;
        // star_level must be between 1 and startSprite.Length.
        rank.transform.FindChild("StarIcon").GetComponent<Image>().sprite = startSprite[worm.star_level - 1];
		
        // Runs for every item with the same result each time. Example: 3 rows with cell height 200
        // and spacing 20 give a content height of 3 × 220 = 660, unless the laid-out height
        // already exceeds 3 × 200.
        if (contentSize.y <= scrollHeight * rank_item_height)
        {
            content.GetComponent<RectTransform>().sizeDelta = new Vector2(contentSize.x, scrollHeight * (rank_item_height + spceHeight));
        }
        else
        {
            content.GetComponent<RectTransform>().sizeDelta = contentSize;
        }
        Button btn = rank.transform.GetComponent<Button>();
        // btn belongs to this clone, so btn.name is the clone's name, which is the worm's
        // position.
        btn.onClick.AddListener(() =>
        {
            App.Audio.CommonAudioMgr.Instance.PlayButton();
            index = int.Parse(btn.name);   
            chooseWormId = myWorm.worms[index].id;
            wormTypeId = myWorm.worms[index].wormtype_id;
          
            ReloadData(wormTypeList[index]);
            // With worm type 0 the avatar keeps its previous sprite.
            if (wormTypeId > 0)
            {
                meAvatar.sprite = Resources.Load<Sprite>("shop/wormsmall/worm/" + ConfigManager.wormtypes[wormTypeId].name_en);
            }
            
            // Every item is restyled on each click: the selected one gets the bright background
            // and white text, and the rest get the grey background and brown text.
            for ( int j = 0;j < myWormsNums;j++ )
            {
                if (index == j)
                {
                    itemList[index].GetComponent<Image>().sprite = touxiang;
                    itemList[j].gameObject.transform.FindChild("name").GetComponent<Text>().color = Color.white;

                }
                else
                {
                    itemList[j].GetComponent<Image>().sprite = touxianghui;
                    itemList[j].gameObject.transform.FindChild("name").GetComponent<Text>().color = new Color(0xac/255f, 0x70/255f, 0x26/255f, 255/255f);


                }
            }
            // Online mode sends each choice immediately, so a later countdown launch or button
            // start uses the most recent selection.
            if ( ConfigManager.isOnline ) 
            {
                ConfigManager.gameWormId = (ushort)chooseWormId;
                GameObject.Find("MainController").GetComponent<OnlineGameController>().SetWormId();
            }
         
		});
    }

    /// <summary>
    /// Uses the same hp default of 10 as GetMaxAndMinNatureValue, so the shown values fall inside
    /// the same ranges. A type needs a matching wormraces entry for its name line.
    /// </summary>
    private void ReloadNaturePanel(int hp,Wormtype type)
    {
        if (hp < 0)
        {
            hp = 10;
        }
        Worm w = CreateWorm(hp, type);
        float collisionWidth = w.NodeWidth;
        float speed = w.realSpeed;
        float magnetWidth = w.magnetWidth;
        float height = w.GetBodyLength();
        string str = ConfigManager.wormraces.FirstOrDefault(j => j.id == type.wormrace_id).name_zh;
        textName.text = type.name_zh + "." + str;
        SetNatures(propertyPanel.FindChild("Speed"), speed, WormNatureType.Speed);
        SetNatures(propertyPanel.FindChild("Height"), height, WormNatureType.Length);

        SetNatures(propertyPanel.FindChild("Width"), collisionWidth, WormNatureType.Width);

        SetNatures(propertyPanel.FindChild("Suction"), magnetWidth, WormNatureType.Magnet);
       
    }
    /// <summary>
    /// Polls once per second, so the timer first changes one second after Start. It shows MM:SS:
    /// for example, 65,000 ms left gives 65 s, which shows as "01:05".
    /// </summary>
    private IEnumerator DoCountDown()
    {
        while (leaveSeconds > Helps.GetUnifiedTime())
        {

            yield return new WaitForSeconds(1f);
            timmer.text = ((int)((leaveSeconds - Helps.GetUnifiedTime()) / 1000) / 60).ToString("D2") + ":" + ((int)((leaveSeconds - Helps.GetUnifiedTime()) / 1000) % 60).ToString("D2");      
        
        }
        // Mirrors the start button, except that it also sets ConfigManager.myWorm in online mode.
        if (Helps.GetUnifiedTime() > leaveSeconds && !isStartGame)
        {
            isStartGame = true;
            onCountDown = false;
            // Also stops any other coroutine running on this component.
            StopAllCoroutines();
            
            ConfigManager.gameWormId = (uint)chooseWormId;
            ConfigManager.myWorm = myWorm.worms[index];

            if ( !ConfigManager.isOnline )
            {
                GameObject.Find("MainController").GetComponent<StandaloneGameController>().NewWorm();

            } else {

                LoginIM();
                GameObject.Find("MainController").GetComponent<OnlineGameController>().SetWormId();
                GameObject.Find("MainController").GetComponent<OnlineGameController>().NewWorm();
                ConfigManager.gameStatus = GameStatus.GameBegin;

            }                       
            GameObject.Find("Canvas").transform.Find("GameHub").Find("Common").Find("TouchInput").GetComponent<TouchInput>().SetHideStick();
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Creates a new wormTypeList each call, but never resets the min/max ranges, so calling it
    /// again can only widen them.
    /// </summary>
    private void ShopPanelConfig()
    {
        List<Wormtype> alreadyWormType = new List<Wormtype>();
            foreach (MyWorm w in ConfigManager.myWormList.worms)
            {
                Wormtype type = ConfigManager.wormtypes[w.wormtype_id];
                int hp = w.hp;//物种的hp
                GetMaxAndMinNatureValue(hp, type);
                alreadyWormType.Add(type);
            }
            wormTypeList = alreadyWormType;
    }

    /// <summary>
    /// Leaves the selection screen through GameController.Home.
    /// </summary>
    public void Back()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        GameObject.Find("MainController").GetComponent<GameController>().Home();
    }

    

    /// <summary>
    /// Example: owned worms with speeds 4 and 6 leave speedMin at 4 and speedMax at 6.
    /// </summary>
    private void GetMaxAndMinNatureValue(int hp, Wormtype type)
    {
        if (hp < 0)
        {
            hp = 10;
        }
        //碰撞宽度
        Worm worm = CreateWorm(hp, type);
        float collisionWidth = worm.NodeWidth;
        //运动速度
        float speed = worm.realSpeed;
        
        //吸力
        float magnetWidth = worm.magnetWidth;
        //身长
        float height = worm.GetBodyLength();
        
        speedMax = Mathf.Max(speedMax, speed);
        speedMin = Mathf.Min(speedMin, speed);
        magnetMax = Mathf.Max(magnetMax, magnetWidth);
        magnetMin = Mathf.Min(magnetMin, magnetWidth);
        lengthMax = Mathf.Max(lengthMax, height);
        lengthMin = Mathf.Min(lengthMin, height);

        collisionMax = Mathf.Max(collisionMax, collisionWidth);
        collisionMin = Mathf.Min(collisionMin, collisionWidth);
    }
    /// <summary>
    /// Builds a worm that is never added to a match, only so its derived stats can be read. It sits
    /// at the origin, since Random.Range(0, 0) returns 0, with one body point and one waypoint
    /// stamped with the current time in ms.
    /// </summary>
    private Worm CreateWorm(int hp,Wormtype type)
    {
        Worm worm = new Worm(false);        
            worm.bornTime = Time.time;
            float x = UnityEngine.Random.Range(0, 0);
            float y = UnityEngine.Random.Range(0, 0);

            int wormtypeId = type.id;
            worm.body.Add(new float[] { x, y });
            worm.PushWayPoint(x, y, (long)(Time.time * 1000));
            worm.name = ConfigManager.nickname;
            worm.Hp = (uint)hp;
            // The type id is cast to byte, so only ids from 0 to 255 arrive unchanged.
            worm.SetWormTypeId((byte)wormtypeId);

            worm.Alive = true;
            worm.Id = (uint)wormtypeId;
       
        return worm;
    }
    /// <summary>
    /// Maps a value onto a bar from 0.25 to 1 as (value - min) / (max - min) × 0.75 + 0.25.
    /// Example: speed 5 with range 4 to 6 gives 1 × 0.5 × 0.75 + 0.25 = 0.625.
    /// </summary>
    private void SetNatures(Transform nature, float value, WormNatureType type)
    {

        float lerp = 0;
        float lerpLength = 0;
        String tmp = string.Empty;
        switch (type)
        {
            case WormNatureType.Speed:
                float lerpSpeed = speedMax - speedMin;
                // When all owned worms share one value, the range is replaced by 2 × max; then
                // value - min is 0, so the bar sits at 0.25.
                if (lerpSpeed == 0)
                {
                    lerpSpeed = speedMax * 2;
                }
                lerp = 1 / lerpSpeed;
                lerpLength = value - speedMin;
                tmp = "速度";
                break;
            case WormNatureType.Length:
                float lerpWidth = lengthMax - lengthMin;
                if (lerpWidth == 0)
                {
                    lerpWidth = lengthMax * 2;
                }
                lerp = 1 / lerpWidth;
                lerpLength = value - lengthMin;
                tmp = "身长";
                break;
            case WormNatureType.Width:
                float collisionLength = collisionMax - collisionMin;
                if (collisionLength == 0)
                {
                    collisionLength = collisionMax * 2;
                }
                lerp = 1 / collisionLength;
                lerpLength = value - collisionMin;
                tmp = "身宽";
                break;
            case WormNatureType.Magnet:
                float lerpMagnet = magnetMax - magnetMin;
                if (lerpMagnet == 0)
                {
                    lerpMagnet = magnetMax * 2;
                }
                lerp = 1 / lerpMagnet;
                lerpLength = value - magnetMin;
                tmp = "吸力";
                break;
            // An unmatched type leaves lerp at 0, which gives a 0.25 bar and a label with no name.
            default:
                break;
        }

        nature.FindChild("LoadProgress").GetComponent<LoadProgress>().ProgressValue = lerpLength * lerp * 0.75f + 0.25f;
        // The value is shown with one decimal, so 5.26 appears as 5.3 after the label.
        nature.FindChild("Text").GetComponent<Text>().text = tmp + value.ToString("F1");

    }
}

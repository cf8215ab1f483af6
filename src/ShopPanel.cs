/*
 * Runs the worm shop screen. It lists the visible worm types as a horizontal row of items, shows
 * the selected type's stats, race, skills, star level and shard counts beside a preview worm, and
 * offers buying, star upgrades and skin changes. Start builds the type list with its stat ranges,
 * builds the row, selects one item and loads the owned skins. Every later selection goes through
 * ReloadData, which fills the panels and calls UpdateSuipian to fetch the backpack and rewire the
 * upgrade button. Server answers for upgrades and purchases land in FeedTheWormCompletion and
 * BuyWormCompletion, which refresh the user, the shard count and the row. Guided mode, the
 * open-panel flags and the selected skin indexes are fields shared by these handlers, and the skin
 * lists and their item objects must stay index-aligned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using App.Audio;

/// <summary>
/// Shop panel.
/// </summary>
public class ShopPanel : MonoBehaviour, NetWorkUtils.NetworkCompletionDelegate
{
    public static int attackStatus;
    public static Wormtype gameUseWormType;
    public static MyWormStruct userWorms;

    public GameObject newSkillPanel;
    public ScrollRect scroll;
    /// <summary>
    /// infoPanel, upgradePanel and changeClothesPanel slide left together when the detail view
    /// opens and return to x 0 when it closes, while propertyPanel and skillPanel are pushed past
    /// the right edge of the screen.
    /// </summary>
    public Transform infoPanel;
    public Transform propertyPanel;
    public Transform changeClothesPanel;
    public Transform upgradePanel;
    public Transform scrollPanel;
    public Transform skillPanel;
    public GameObject btnBack;
    /// <summary>
    /// Content size read in InitSkinPanel before any skin item exists; it is the size the skin row
    /// falls back to when the items fit.
    /// </summary>
    private Vector2 skinContentSize;

    public GameObject skinScroll;
    public GameObject skinContent;
    private GameObject skin_item;
    /// <summary>
    /// Grid cell width of the skin row; content width is count × (cell width + 15), so 4 skins at
    /// 120 give 540.
    /// </summary>
    private float skin_item_width;
    /// <summary>
    /// isChangePanel is true while the skin change panel is out, and isOpenWormDetail while the
    /// detail view is out; ReturnButtonAction checks them in that order to decide what Back closes.
    /// </summary>
    private bool isChangePanel = false, isOpenWormDetail = false;
    /// <summary>
    /// skinList holds the skins offered for currentWormType and skinItemList the row objects built
    /// from it, index for index; each item is named with its index, which the click handler parses
    /// back.
    /// </summary>
    private List<Skin> skinList = new List<Skin>();
    private List<GameObject> skinItemList = new List<GameObject>();
    /// <summary>
    /// chooseWormId stays -1 until a row item is clicked or UpdateSkinUI picks the first type, and
    /// ChooseSkinBtn does nothing while it is -1. skinClickOld and skinClickNew are indexes into
    /// skinList for the previous and the current highlighted skin.
    /// </summary>
    private int chooseWormId = -1, skinClickOld, skinClickNew;
    public Button chooseSkin;
    /// <summary>
    /// Id of the highlighted skin, sent to the server by ChooseSkinBtn and BuyWormSkin.
    /// </summary>
    private int skinId;
    /// <summary>
    /// Skin ids the player owns, filled from the ids array of the GetWormsSkin response; a skin not
    /// marked visible is offered only when its id is here.
    /// </summary>
    private List<int> mySkinListId = new List<int>();
    public GameObject changePanel;
    /// <summary>
    /// Set true at the end of ReloadData and of StartLoading, and false when Back leaves the shop.
    /// </summary>
    public bool canMoveWorm = false;
    public GameObject skinInfoPanel;
    public UnityEngine.Object UplevelEffect;
    private UnityEngine.Object sleepEffect;
    public bool isGuidance;
    /// <summary>
    /// isChooseSkin becomes true only after the server accepts a skin; isClickSkin becomes true
    /// when a skin item is tapped. Pressing Back with a tapped but unconfirmed skin rebuilds the
    /// preview with the stored skin.
    /// </summary>
    private bool isChooseSkin = false;
    private bool isClickSkin = false;
    /// <summary>
    /// Row item currently drawn with the yellow sprite. A click turns it white before highlighting
    /// the new item, so it must be set before the first click, which InitScroll does for the item
    /// it selects.
    /// </summary>
    private GameObject oldSelectedItem;
    public Sprite unableBtn;
    public Sprite ableBtn;
    /// <summary>
    /// Star sprites, read at index star level minus one, so stars 1 to 5 use entries 0 to 4.
    /// </summary>
    public Sprite[] stars;
    /// <summary>
    /// Shared with UpdateSuipian's response callback, which reads this field when the backpack
    /// answer arrives to choose between the upgrade layout and the buy layout.
    /// </summary>
    private int wormLevel = -1;
    
    /// <summary>
    /// Picks which of the four min/max ranges SetNatures scales a value against and which label it
    /// writes.
    /// </summary>
    private enum WormNatureType
    {
        Speed = 1,
        Length,
        Width,
        Magnet,
    }

    /// <summary>
    /// One row object per entry in wormTypeList, in the same order; each carries its index and its
    /// Wormtype on RolesListItem.
    /// </summary>
    private List<GameObject> scrollItemList;
    private List<Wormtype> wormTypeList;
    private GameObject scenesLoading;
    /// <summary>
    /// Type whose skins, preview and detail are shown; the skin panel and Back read it.
    /// </summary>
    private Wormtype currentWormType;
    private int growthPrice;
    /// <summary>
    /// Type id bought last, or -1 before any purchase. InitScroll selects the item with this id
    /// after BuyWormCompletion rebuilds the row.
    /// </summary>
    private int SeceltWormTypeId = -1; 
    /// <summary>
    /// Ranges start at extremes so the first measured worm replaces them. They are never reset, so
    /// later GetBottomWorms calls can only widen them, for example when an owned worm's hp grows.
    /// </summary>
    private float speedMin = 999999f, magnetMin = 999999f, lengthMin = 999999f, collisionMin = 999999f;
    private float speedMax = 0, magnetMax = 0, lengthMax = 0, collisionMax = 0;
    /// <summary>
    /// Player's universal_shard count. It is added to a type's own shards when deciding whether
    /// buying or upgrading is affordable, and it is refreshed after each successful upgrade or
    /// purchase.
    /// </summary>
    private int universalNums;
    /// <summary>
    /// Star level reached by the last upgrade, stored for ShowUpgradePanel, which runs 0.5 s later
    /// through Invoke.
    /// </summary>
    private int upgradeLevel;
    /// <summary>
    /// Backpack fetched once in Awake; only showUpgradeIcon uses it, while UpdateSuipian fetches a
    /// fresh one on each call.
    /// </summary>
    private Backpack backpack;
    /// <summary>
    /// Preview hp per star level, indexed by star minus one: star 1 gives 10 and star 3 gives 100.
    /// </summary>
    private int[] WormStar = { 10, 50, 100, 200, 400 };
    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake() {


        // A guidance step of 0 or more attaches the Guidance component and turns guided mode on.
        // Step 2 is advanced to 3 here, which makes InitScroll grey out and disable every item
        // after the fourth.
        if (PlayerPrefsMgr.GuidanceStep >= 0) {
            this.gameObject.AddComponent<Guidance>();
            isGuidance = true;
            if (PlayerPrefsMgr.GuidanceStep == 2) {
                PlayerPrefsMgr.GuidanceStep = 3;
            }
        }
        // Cached before Start so that showUpgradeIcon, which runs while InitScroll builds the row,
        // already has the shard count and the backpack.
        universalNums = ConfigManager.user.innerUser.universal_shard;
        backpack = NetWorkUtils.GetMyGoodsMain();
    }

    void OnDestroy() {
        // Removes the Guidance component and the crystal handler added in Init, since that event
        // is reached through the BuyCrystalPanel class and outlives this panel.
        Destroy(GetComponent<Guidance>());
        BuyCrystalPanel.DidPruchaseCrystalToReloadUI -= DidPruchaseCrystal;
    }
    void Start() {
        // Order matters: Init creates the lists, GetBottomWorms fills the wormTypeList that
        // InitScroll and DefaultSkin index, and InitSkinPanel loads the skin prefab before
        // UpdateSkinUI's callback creates skin items.
        Init();
        GetBottomWorms();
        InitSkinPanel();
        InitScroll();
        DefaultSkin();
        // At guidance step 9 the row is reduced to its first item and a finger points at the
        // upgrade button.
        if (PlayerPrefsMgr.GuidanceStep == 9) {
            ShowUpgradeFinger();
        }
    }

    /// <summary>
    /// Init this instance.
    /// </summary>
    private void Init() {
        // Effects are loaded once; Sleep instantiates sleepEffect over unowned previews and
        // BuyWormCompletion instantiates UplevelEffect.
        UplevelEffect = Resources.Load("Effect/UPLevel1");
        sleepEffect = Resources.Load("Effect/Sleep");
        scrollItemList = new List<GameObject>();
        wormTypeList = new List<Wormtype>();
        // Registers this panel, which implements NetWorkUtils.NetworkCompletionDelegate, as the
        // network delegate, and subscribes the crystal label refresh that OnDestroy removes.
        NetWorkUtils.networkDelegate = this;
        BuyCrystalPanel.DidPruchaseCrystalToReloadUI += DidPruchaseCrystal;
        transform.FindChild("Crystal").FindChild("CrystalNum").GetComponent<Text>().text = ConfigManager.user.gold_balance + string.Empty;
        transform.FindChild("Candy").FindChild("CandyNum").GetComponent<Text>().text = ConfigManager.user.balance + string.Empty;
    }

    /// <summary>
    /// Get the bottom worms.
    /// </summary>
    private void GetBottomWorms() {
        // Owned types are inserted at a running front index and unowned ones are appended, so
        // owned types come first and each group keeps the config order: A unowned, B owned and C
        // owned yield B, C, A. Only types with visible 1 are kept.
        List<Wormtype> tempWorms = new List<Wormtype>();
        int index = 0;
        int wormHp = 10;
        foreach (Wormtype type in ConfigManager.wormtypes.Values) {
            if (type.visible != 1) {
                continue;
            }
            int worm = 0;
            if (ConfigManager.myWormList.myWormID.TryGetValue(type.id, out worm)) {
                tempWorms.Insert(index, type);
                // An owned type is measured with its own worm's hp and an unowned one with 10, so
                // the stat ranges cover the values the panel will display.
                wormHp = ConfigManager.myWormList.worms[worm].hp;
                index++;
            } else {
                wormHp = 10;
                tempWorms.Add(type);
            }
            GetMaxAndMinNatureValue(wormHp, type);
        }
        wormTypeList = tempWorms;
        // In guided mode the list is re-sorted by price, which replaces the owned-first grouping.
        if (PlayerPrefsMgr.GuidanceStep >= 0) {
            BubbleSort(wormTypeList);
            
        }
    }

    /// <summary>
    /// Sorts in place by ascending price. A swap happens only on a strictly greater price, so equal
    /// prices keep their order. The pass count comes from wormTypeList.Count, which equals data's
    /// count at the one call in this class.
    /// </summary>
    public void BubbleSort(List<Wormtype> data)
      {
          int len = wormTypeList.Count;
          for (int i = 0; i < len - 1; i++)
          {
              for (int j = 0; j < len - 1 - i; j++)
              {
                  if (data[j].price > data[j + 1].price)
                  { 
                      Wormtype temp = data[j];
                      data[j] = data[j + 1];
                      data[j + 1] = temp;
                  }       
              }
          }
      }
        
    /// <summary>
    /// Rewrites both balance labels from ConfigManager.user, the same way Init does.
    /// </summary>
    public void UpdateCrystalCandy() {
        transform.FindChild("Crystal").FindChild("CrystalNum").GetComponent<Text>().text = ConfigManager.user.gold_balance + String.Empty;
        transform.FindChild("Candy").FindChild("CandyNum").GetComponent<Text>().text = ConfigManager.user.balance + String.Empty;
    }

    /// <summary>
    /// Inits the scroll.
    /// </summary>
    private void InitScroll() {
        // Content width leaves 20 at each side and between items of width 152: count × 172 + 20,
        // so 5 items need 880.
        int wormCount = wormTypeList.Count;
        Vector2 tempScrollSize = scroll.content.sizeDelta;
        tempScrollSize.x = wormCount * (152f + 20f) + 20f;
        scroll.content.sizeDelta = tempScrollSize;
        for (int i = 0; i < wormCount; i++) {
            GameObject item = UnityEngine.Object.Instantiate(Resources.Load("Perfabs/UIPerfabs/RolesListItem") as GameObject);
            item.transform.SetParent(scroll.content.transform);
            item.transform.localScale = new Vector3(1, 1, 1);
            // The item name is its index; item i sits at x = 20 + 172 × i, so item 2 starts at
            // 364.
            item.name = string.Empty + i;
            item.GetComponent<RectTransform>().sizeDelta = new Vector2(152, 180);
            item.GetComponent<RectTransform>().anchoredPosition = new Vector2(20 + 152 * i + 20 * i, 0);
            Wormtype type = wormTypeList[i];
            if (i == 0) {
                currentWormType = type;
            }
            // Unowned types keep level -1 and star 1; owned ones read client_level and star_level
            // from the player's worm.
            int level = -1;
            int myWormIndex = -1;
            int nowStar = 1;
            if (ConfigManager.myWormList.myWormID.TryGetValue(type.id, out myWormIndex)) {
                level = ConfigManager.myWormList.worms[myWormIndex].client_level;
                nowStar = ConfigManager.myWormList.worms[myWormIndex].star_level;
            }

            showUpgradeIcon(type, nowStar, item, level);
             

            // Guidance steps 3 and 4 grey and disable items from index 4 on; step 9 does the same
            // for every item but the first.
            if (PlayerPrefsMgr.GuidanceStep == 3 || PlayerPrefsMgr.GuidanceStep == 4) {
                if (i > 3) {
                    item.GetComponent<Image>().color = new Color(80f / 255, 80f / 255, 80f / 255, 1);
                    item.transform.Find("Lock").GetComponent<Image>().color = new Color(80f / 255, 80f / 255, 80f / 255, 1);
                    item.GetComponent<Button>().enabled = false;
                }
            }
            if (PlayerPrefsMgr.GuidanceStep==9 && i>0) {
                item.GetComponent<Image>().color = new Color(80f / 255, 80f / 255, 80f / 255, 1);
                item.transform.Find("Lock").GetComponent<Image>().color = new Color(80f / 255, 80f / 255, 80f / 255, 1);
                item.GetComponent<Button>().enabled = false;
            }
            // The head sprite comes from the first skin config entry whose wormtype_id matches
            // this type.
            item.transform.FindChild("Image").GetChild(0).GetComponent<Image>().sprite = ConfigManager.skins.Values.FirstOrDefault(j =>
                    j.wormtype_id == type.id).head;
            // Owned types show their star sprite and a full-colour head; unowned ones show the
            // label text, a grey head and the lock.
            if (level >= 0) {
                item.transform.Find("StarIcon").gameObject.SetActive(true);
                item.transform.FindChild("Text").gameObject.SetActive(false);
                item.transform.Find("StarIcon").GetComponent<Image>().sprite = stars[nowStar - 1];
                item.transform.FindChild("Image").GetChild(0).GetComponent<Image>().color = Color.white;
                item.transform.FindChild("Lock").gameObject.SetActive(false);
            } else {
                item.transform.Find("StarIcon").gameObject.SetActive(false);
                item.transform.FindChild("Text").gameObject.SetActive(true);
                item.transform.FindChild("Text").GetComponent<Text>().text = "未召唤"; 
                item.transform.FindChild("Image").GetChild(0).GetComponent<Image>().color = new Color(120f / 255, 120f / 255, 120f / 255);
                item.transform.FindChild("Lock").gameObject.SetActive(true);
            }

            item.GetComponent<RolesListItem>().wormType = type;
            item.GetComponent<RolesListItem>().index = i;
            // The handler captures type, level and nowStar as they were when the row was built, so
            // the row has to be rebuilt after ownership or stars change, as BuyWormCompletion
            // does.
            item.GetComponent<Button>().onClick.AddListener(() => {
                CommonAudioMgr.Instance.PlayButton ();
                oldSelectedItem.GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/roleItem_white");
                item.GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/roleItem_yellow");
                currentWormType = type;
                chooseWormId = type.id;
                // With the detail view open, NewSkillPanel is refilled: guided mode shows the
                // config star level, and otherwise owned types show their own star.
                if (isOpenWormDetail) {
                    if (isGuidance) {
                        int temp = ConfigManager.wormtypes.FirstOrDefault(j => j.Value.id == type.id).Value.star_level;
                        newSkillPanel.GetComponent<NewSkillPanel>().SetWormDetailData(type,temp);
                        newSkillPanel.GetComponent<NewSkillPanel>().SetDefaultData();
                    }

                    else {
                        // level is -1 for an unowned type.
                        int temp = level;
                        if (temp >= 0) {
                            newSkillPanel.GetComponent<NewSkillPanel>().SetWormDetailData(type, nowStar);
                        }
                        else {
                            int starTemp = ConfigManager.wormtypes.FirstOrDefault(j => j.Value.id == type.id).Value.star_level;
                            newSkillPanel.GetComponent<NewSkillPanel>().SetWormDetailData(type, starTemp);
                        }
                        newSkillPanel.GetComponent<NewSkillPanel>().SetDefaultData();
                    }
                }
                // Fills the info, stat and upgrade panels and regenerates the preview for the
                // clicked type.
                ReloadData(type,item.GetComponent<RolesListItem>().index);
                // Clicking an unowned type closes the skin panel if it is out and starts the sleep
                // effect over the preview.
                if (level == -1) {
                    if (isChangePanel) {
                        isChangePanel = false;
                        StartCoroutine(CloseChangeClothes());
                    }
                    GameObject.Find("ShopwormController").GetComponent<ShopWormController>().a = 0.2f;
                    StartCoroutine(Sleep());
                } else {
                    GameObject.Find("ShopwormController").GetComponent<ShopWormController>().a = 1f;
                }
                // Rebuilds the skin row for the new currentWormType before this item becomes
                // oldSelectedItem.
                ClearSkinList();
                oldSelectedItem = item;
            });
            // Selects the item for the last bought type, or else the first item; guided mode
            // always selects the first. Both tests can match in one build, and then each match
            // reloads and the last one stays highlighted.
            if (item.GetComponent<RolesListItem>().wormType.id == SeceltWormTypeId || (SeceltWormTypeId == -1 && i == 0 && !isGuidance) ||(i==0 && isGuidance)) {
                ReloadData(type,i);
                item.GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/roleItem_yellow");
                oldSelectedItem = item;
            }
            scrollItemList.Add(item);
        }
    }


    /// <summary>
    /// Turns on an item's Prompt marker when an owned type below 5 stars can afford its next star
    /// from its own shards plus universal ones. Example: nowStar 2 reads wormStarLevels[2]; a cost
    /// of 30 against 20 own shards plus 15 universal ones shows the marker.
    /// </summary>
    private void showUpgradeIcon(Wormtype wormtype, int nowStar, GameObject item, int wormLevel) {
        foreach (Resourcetypes res in ConfigManager.resourcetypes) {
            if (wormtype.id == res.type_id && res.type.Equals("shard_wormtype")) {
                string strId = res.strid;
                BackpackRes pckRes = new BackpackRes();
                for (int i = 0; i < backpack.resources.Length; i++) {
                    // When several backpack entries share the strid, the last one wins.
                    if (strId.Equals(backpack.resources[i].strid)) {
                        pckRes = backpack.resources[i];
                    }
                }
                int nowShardNums = pckRes.number + universalNums;

                if (nowStar >= 5) {
                    item.transform.Find("Prompt").gameObject.SetActive(false);
                } else {
                    // Star tables are read at index star minus one for a given star, so index
                    // nowStar holds the next star's entry.
                    int nextStarNums = ConfigManager.wormStarLevels[nowStar].shard_price_levelup;
                    if (wormLevel >= 0) {
                        if (nowShardNums >= nextStarNums) {
                            item.transform.Find("Prompt").gameObject.SetActive(true);
                        } else {
                            item.transform.Find("Prompt").gameObject.SetActive(false);
                        }
                    } else {
                        item.transform.Find("Prompt").gameObject.SetActive(false);
                    }
                }

            }

        }
    }

    /// <summary>
    /// Clears the skin list.
    /// </summary>
    private void ClearSkinList() {
        // Destroy is deferred to the end of the frame, so childCount stays constant while the loop
        // runs; it must equal skinItemList.Count for the indexes to be valid.
        for (int j = 0; j < skinContent.transform.childCount; j++) {
            Destroy(skinItemList[j]);
        }
        skinItemList.Clear();
        skinList.Clear();
        // A skin is offered when it belongs to currentWormType and is either visible or already
        // owned.
        foreach (Skin model in ConfigManager.skins.Values) {
            if (model.wormtype_id == currentWormType.id) {
                if (model.visible == 1 || mySkinListId.Contains(model.id)) {
                    skinList.Add(model);
                }
            }
        }
        for (int j = 0; j < skinList.Count; j++) {
            CreateItem(j, skinList[j]);
        }
        // SetSkinInfo then highlights the skin stored on the player's worm and sizes the row.
        SetSkinInfo();
    }

    /// <summary>
    /// Defaults the skin.
    /// </summary>
    private void DefaultSkin() {

        
        // Only the first type is checked, because InitScroll selects the first item when nothing
        // has been bought; an unowned first type gets the same dimmed preview and sleep effect
        // that a click would give.
        int index = -1;
        int hp = -1;
        if (ConfigManager.myWormList.myWormID.TryGetValue(wormTypeList[0].id, out index)) {
            hp = ConfigManager.myWormList.worms[index].hp;
        }
        if (hp == -1) {
            GameObject.Find("ShopwormController").GetComponent<ShopWormController>().a = 0.2f;
            StartCoroutine(Sleep());
        }
        // Loads owned skin ids and builds the skin row for the first type.
        UpdateSkinUI();
    }

    IEnumerator Sleep() {
        // Waits until the end of the frame, then looks up the preview worm object under WormLayer
        // by name and parents the effect to it, offset by half the node width on both axes.
        yield return new WaitForEndOfFrame();
        GameObject zhaohuan = (GameObject)Instantiate(sleepEffect);
        zhaohuan.transform.parent = GameObject.Find("WormLayer").transform.FindChild("Worm(Clone)");
        float width = GameObject.Find("ShopwormController").GetComponent<ShopWormController>().CameraWorm.NodeWidth / 2;
        zhaohuan.transform.localPosition = new Vector3(width, width, 0);
        float wid = 20 + 20;
        // Particle start size is a fixed 40.
        zhaohuan.GetComponent<ParticleSystem>().startSize = wid;
    }
    /// <summary>
    /// Gets the name of the worm.
    /// </summary>
    /// <returns>The worm name.</returns>
    /// <param name="typeId">Type identifier.</param>
    public string GetWormName(int typeId) {
        // Finds the type by matching id across the dictionary values rather than by key, and
        // returns its name_en.
        var value = ConfigManager.wormtypes.FirstOrDefault(j => j.Value.id == typeId).Value.name_en;
        return value;
    }

    /// <summary>
    /// Reloads the data.
    /// </summary>
    /// <param name="type">Type.</param>
    private void ReloadData(Wormtype type, int index) {
        // Owned types take hp and star from the player's worm; unowned ones keep hp -1, which
        // ReloadNaturePanel turns into 10, and use the config star level.
        wormLevel = -1;
        int worm = -1;
        int hp = -1;
        int star = 1;
        if (ConfigManager.myWormList.myWormID.TryGetValue(type.id, out worm)) {
            // This method only sets wormLevel to 1 (owned) or -1.
            wormLevel = 1;
            hp = ConfigManager.myWormList.worms[worm].hp;
            star = ConfigManager.myWormList.worms[worm].star_level;
        } else {
            star = ConfigManager.wormtypes.FirstOrDefault(j => j.Value.id == type.id).Value.star_level;
        }
        ReloadNaturePanel(hp, type);
        if(wormLevel > 0) {
            // NewSkillPanel gets the owned star for owned types and the config star otherwise.
            newSkillPanel.GetComponent<NewSkillPanel>().SetWormDetailData(type, star);
        }else {
            int temp = ConfigManager.wormtypes.FirstOrDefault(j => j.Value.id == type.id).Value.star_level;
            newSkillPanel.GetComponent<NewSkillPanel>().SetWormDetailData(type, temp);
        }
        infoPanel.FindChild("Name").GetComponent<Text>().text = type.name_zh+" "+type.name_en;
        infoPanel.FindChild("Race").GetComponent<Text>().text = ConfigManager.wormraces.FirstOrDefault(i => i.id.Equals(type.wormrace_id)).name_zh;
        infoPanel.FindChild("RaceIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/summon_raceIcon" + type.wormrace_id);
        // Type 100 has no skill panel.
        if (type.id == 100) {
            skillPanel.gameObject.SetActive(false);
        }else {
            skillPanel.gameObject.SetActive(true);
        }
        // In guided mode the race id is handed to Guidance and the race label uses Guidance's
        // colours for races 1 to 5; otherwise fixed colours are used. Other race ids keep the
        // previous colour.
        if (isGuidance) {
            GetComponent<Guidance>().raceType = type.wormrace_id;
            if (type.wormrace_id == 1) {
                infoPanel.FindChild("Race").GetComponent<Text>().color = GetComponent<Guidance>().textRece1MaskColor;
            } else if (type.wormrace_id == 2) {
                infoPanel.FindChild("Race").GetComponent<Text>().color = GetComponent<Guidance>().textRece2MaskColor;
            } else if (type.wormrace_id == 3) {
                infoPanel.FindChild("Race").GetComponent<Text>().color = GetComponent<Guidance>().textRece3MaskColor;
            } else if (type.wormrace_id == 4) {
                infoPanel.FindChild("Race").GetComponent<Text>().color = GetComponent<Guidance>().textRece4MaskColor;
            } else if (type.wormrace_id == 5) {
                infoPanel.FindChild("Race").GetComponent<Text>().color = GetComponent<Guidance>().textRece5MaskColor;
            }
        } else {
            if (type.wormrace_id == 1) {
                infoPanel.FindChild("Race").GetComponent<Text>().color =  new Color(254f / 255f, 194 / 255f, 48f / 255f);
            } else if (type.wormrace_id == 2) {
                infoPanel.FindChild("Race").GetComponent<Text>().color = new Color(60 / 255f, 171 / 255f, 239 / 255f);
            } else if (type.wormrace_id == 3) {
                infoPanel.FindChild("Race").GetComponent<Text>().color = new Color(249f / 255f, 61 / 255f, 61 / 255f);
            } else if (type.wormrace_id == 4) {
                infoPanel.FindChild("Race").GetComponent<Text>().color = new Color(168 / 255f, 83 / 255f, 234 / 255f);
            } else if (type.wormrace_id == 5) {
                infoPanel.FindChild("Race").GetComponent<Text>().color = new Color(165f / 255f, 226f / 255f, 77f / 255f);
            } 
        }

        // No row item is passed, so only the upgrade panel is refreshed, asynchronously.
        UpdateSuipian(type, star,null);


        // Preview hp follows the star: star 1 gives WormStar[0] = 10 and star 4 gives 200.
        GameObject.Find("ShopwormController").GetComponent<ShopWormController>().GenerateShopWorm(WormStar[star-1],type.id, type);
        MyWorm myWorm = ConfigManager.myWormList.worms.FirstOrDefault(j => j.wormtype_id == type.id);
        // A stored skin id above 0 is applied to the preview after it is generated.
        if (myWorm.skin_id > 0) {
            GameObject.Find("ShopwormController").GetComponent<ShopWormController>().CameraWorm.SetSkinId(myWorm.skin_id);
        }
        // flag counts matches for the two skill ids across all item types: 0 hides both slots, 1
        // hides Skill2, and 2 leaves both slots as set inside the loop.
        int flag = 0;
        foreach (Itemtype itype in ConfigManager.itemtypes)
        {
            if (itype.id.Equals(type.itemtype_1_id))
            {
                flag++;
                transform.FindChild("SkillPanel").FindChild("Skill1").gameObject.SetActive(true);
                transform.FindChild("SkillPanel").FindChild("Skill1").GetComponent<Image>().sprite = Resources.Load<Sprite>("SkillUI/" + itype.id);
                transform.FindChild("SkillPanel").FindChild("Skill1").FindChild("Name").GetComponent<Text>().text = itype.name_zh;
            }
            if (itype.id.Equals(type.itemtype_2_id))
            {
                flag++;
                transform.FindChild("SkillPanel").FindChild("Skill2").gameObject.SetActive(true);
                transform.FindChild("SkillPanel").FindChild("Skill2").GetComponent<Image>().sprite = Resources.Load<Sprite>("SkillUI/" + itype.id);
                transform.FindChild("SkillPanel").FindChild("Skill2").FindChild("Name").GetComponent<Text>().text = itype.name_zh;
            }
        }
        if (flag == 0)
        {
            transform.FindChild("SkillPanel").FindChild("Skill1").gameObject.SetActive(false);
            transform.FindChild("SkillPanel").FindChild("Skill2").gameObject.SetActive(false);
        }
        else if (flag == 1)
        {
            transform.FindChild("SkillPanel").FindChild("Skill2").gameObject.SetActive(false);
        }
        canMoveWorm = true;
    }

    /// <summary>
    /// Refreshes the shard label and rewires the Upgrade button for one type at a given star. With
    /// no resource types configured, only universal shards count, and the button buys the type once
    /// they reach the next star's cost. Otherwise the backpack is fetched and the callback builds
    /// the upgrade layout for owned types or the buy layout for unowned ones. item, when given, is
    /// the row item whose Prompt follows the result.
    /// </summary>
    private void UpdateSuipian(Wormtype type,int nowStar,GameObject item) {
        if (ConfigManager.resourcetypes.Length <= 0) {
            int nextStarNums = ConfigManager.wormStarLevels[nowStar].shard_price_levelup;
            upgradePanel.FindChild("worm_suipian").transform.Find("suipian").GetComponent<Text>().text = "碎片" + universalNums + "/" + nextStarNums;
            if (universalNums >= nextStarNums) {
                upgradePanel.FindChild("Upgrade").GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/summon_yellow");
                upgradePanel.FindChild("Upgrade").GetComponent<Button>().onClick.RemoveAllListeners();
                upgradePanel.FindChild("Upgrade").GetComponent<Button>().onClick.AddListener(() => {
                    CommonAudioMgr.Instance.PlayButton ();
                    Utils.ShowLoading();
                    StartCoroutine(NetWorkUtils.BuyWorms(type.id));
                });
            }
            return;
        }
        foreach (Resourcetypes res in ConfigManager.resourcetypes) {
            // && binds tighter than ||, so type 100 matches every resource entry and starts one
            // backpack request per entry.
            if (type.id == res.type_id && res.type.Equals("shard_wormtype") || type.id == 100) {
                string strId = res.strid;

                
                StartCoroutine(NetWorkUtils.GetMyGoods(new NetWorkUtils.NetworkCompletion(
                delegate (string response) {
                    // Runs when the request answers; nowStar and item are the values passed in,
                    // but wormLevel is read from the field at that moment.
                    Backpack bkp = JSON.Parse<Backpack>(response);
                    BackpackRes pckRes = new BackpackRes();
                    for (int i = 0; i < bkp.resources.Length; i++) {
                        if (strId.Equals(bkp.resources[i].strid)) {
                            pckRes = bkp.resources[i];
                        }
                    }
                    
                    // Affordability counts the type's own shards plus universal ones.
                    int nowShardNums = pckRes.number + universalNums;
                    print("---------nowStar:"+nowStar);
                    // At 5 stars or more the button is disabled, the shard counter is hidden and
                    // MaxGrade is shown.
                    if (nowStar >= 5) {
                        infoPanel.FindChild("StarIcon").GetComponent<Image>().sprite = stars[nowStar - 1];
                        upgradePanel.FindChild("Upgrade").GetComponent<Button>().enabled = false;
                        upgradePanel.FindChild("Upgrade").GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/summon_upgrade_gray");
                        upgradePanel.FindChild("worm_suipian").gameObject.SetActive(false);
                        upgradePanel.Find("MaxGrade").gameObject.SetActive(true);
                        if (item != null) {
                            item.transform.Find("Prompt").gameObject.SetActive(false);
                        }
                        
                    } else {
                        
                        upgradePanel.FindChild("worm_suipian").gameObject.SetActive(true);
                        upgradePanel.Find("MaxGrade").gameObject.SetActive(false);
                        // Re-enabled here because an earlier maxed type may have disabled it.
                        upgradePanel.FindChild("Upgrade").GetComponent<Button>().enabled = true;
                       
                        // Cost of the next star; nowStar 2, for example, reads index 2, the entry
                        // for star 3.
                        int nextStarNums = ConfigManager.wormStarLevels[nowStar].shard_price_levelup;
                        if (nowShardNums >= nextStarNums) {
                            upgradePanel.FindChild("worm_suipian").transform.Find("suipian").GetComponent<Text>().color = Color.white;
                        } else {
                            upgradePanel.FindChild("worm_suipian").transform.Find("suipian").GetComponent<Text>().color = Color.red;
                        }
                        // Guided mode overrides the white or red colour with a fixed grey.
                        if (isGuidance) {
                            upgradePanel.FindChild("worm_suipian").transform.Find("suipian").GetComponent<Text>().color = new Color(117f / 255f, 111f / 255f, 105f / 255f, 1);
                        }
                        // Handlers are cleared before any are added so repeated reloads do not
                        // stack calls. When the player cannot afford the action, the button keeps
                        // no handler and only turns grey.
                        upgradePanel.FindChild("Upgrade").GetComponent<Button>().onClick.RemoveAllListeners();
                        if (wormLevel >= 0) {
                            upgradePanel.FindChild("worm_suipian").transform.Find("suipian").GetComponent<Text>().text = "碎片"+nowShardNums+"/"+nextStarNums;
                            infoPanel.FindChild("StarIcon").GetComponent<Image>().sprite = stars[nowStar - 1];
                            if (nowShardNums >= nextStarNums) {
                                if (item != null) {
                                    item.transform.Find("Prompt").gameObject.SetActive(true);
                                }
                                
                                upgradePanel.FindChild("Upgrade").GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/summon_upgrade_yellow");
                                upgradePanel.FindChild("Upgrade").GetComponent<Button>().onClick.RemoveAllListeners();
                                upgradePanel.FindChild("Upgrade").GetComponent<Button>().onClick.AddListener(() => {
                                    CommonAudioMgr.Instance.PlayButton ();
                                    // If the type's own shards fall short, universal shards cover
                                    // the rest after a confirm dialog, except in guided mode.
                                    // Example: cost 30, own 20, universal 15 gives a total of 35,
                                    // which passes, and the dialog asks to spend 10 universal
                                    // shards.
                                    if (pckRes.number<nextStarNums && !isGuidance) {
                                        Utils.CancleDialog("您现在只有" + pckRes.number + "个该英雄的碎片,确定额外使用" + (nextStarNums - pckRes.number) + "个万能碎片进行升级吗？",transform.parent.gameObject, "取消", "确定",null, () => {
                                            CommonAudioMgr.Instance.PlayButton ();
                                            Utils.ShowLoading();
                                            // The server upgrade takes the player's worm id, found
                                            // by type, not the type id.
                                            int wormId = ConfigManager.myWormList.worms.FirstOrDefault(w => w.wormtype_id == type.id).id;
                                            StartCoroutine(NetWorkUtils.UpStarWorm(PlayerPrefsMgr.Uid,wormId));
                                        });
                                    } else {
                                        Utils.ShowLoading();
                                        int wormId = ConfigManager.myWormList.worms.FirstOrDefault(w => w.wormtype_id == type.id).id;
                                        StartCoroutine(NetWorkUtils.UpStarWorm(PlayerPrefsMgr.Uid,wormId));
                                    }
                                });
                            } else {
                                if (item != null) {
                                 item.transform.Find("Prompt").gameObject.SetActive(false);
                                }
                                upgradePanel.FindChild("Upgrade").GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/summon_upgrade_gray");
                            }
                        } else {
                            // Buying uses the buy price at the type's configured star level, entry
                            // star_level minus one, and the star icon shows that configured star.
                            int price = ConfigManager.wormStarLevels[type.star_level-1].shard_price_buy;
                            upgradePanel.FindChild("worm_suipian").transform.Find("suipian").GetComponent<Text>().text = "碎片"+nowShardNums+"/" +price;
                            int star = ConfigManager.wormtypes.FirstOrDefault(j => j.Value.id == type.id).Value.star_level;
                            infoPanel.FindChild("StarIcon").GetComponent<Image>().sprite = stars[star - 1];
                            if (nowShardNums >= price) {
                                upgradePanel.FindChild("Upgrade").GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/summon_yellow");
                                upgradePanel.FindChild("Upgrade").GetComponent<Button>().onClick.RemoveAllListeners();
                                upgradePanel.FindChild("Upgrade").GetComponent<Button>().onClick.AddListener(() => {
                                    CommonAudioMgr.Instance.PlayButton ();
                                    // Same split as upgrading: a shortfall in own shards is
                                    // confirmed before universal shards are spent, except in
                                    // guided mode.
                                    if (pckRes.number < price && !isGuidance) {
                                        Utils.CancleDialog("您现在只有" + pckRes.number + "个该英雄的碎片，确定额外使用" + (price - pckRes.number) + "个万能碎片购买该虫子吗？",transform.parent.gameObject, "取消", "确定",null, () => {
                                            CommonAudioMgr.Instance.PlayButton ();
                                            Utils.ShowLoading();
                                            StartCoroutine(NetWorkUtils.BuyWorms(type.id));
                                        });
                        
                                    }else {
                                        Utils.ShowLoading();
                                        StartCoroutine(NetWorkUtils.BuyWorms(type.id));
                                    }
                                });
                            } else {
                                upgradePanel.FindChild("Upgrade").GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/summon_gray");
                            }

                        }
                    }

                })));
            }
        }
    }

    /// <summary>
    /// Attacks the button action.
    /// </summary>
    public void AttackButtonAction() {
        // Slides the stat panels away and the skin change panel in.
        CommonAudioMgr.Instance.PlayButton ();
        StartCoroutine(StartChangeClothes());
    }

    /// <summary>
    /// Crystals the pay button action.
    /// </summary>
    public void CrystalPayButtonAction() {
        // Shows the loading panel without tip text and hides the pay type chooser.
        CommonAudioMgr.Instance.PlayButton ();
        ShowLoading(false);
        transform.FindChild("PayTypePanel").gameObject.SetActive(false);
    }

    /// <summary>
    /// Candies the pay button action.
    /// </summary>
    public void CandyPayButtonAction() {
        CommonAudioMgr.Instance.PlayButton ();
        ShowLoading(false);
        transform.FindChild("PayTypePanel").gameObject.SetActive(false);
    }


    /// <summary>
    /// Disappears the pay type panel action.
    /// </summary>
    public void DisappearPayTypePanelAction() {
        CommonAudioMgr.Instance.PlayButton ();
        transform.FindChild("PayTypePanel").gameObject.SetActive(false);
    }



    /// <summary>
    /// Returns the button action.
    /// </summary>
    public void ReturnButtonAction() {
        // Back closes the innermost open view first: the skin panel, then the detail view, and
        // only when neither is open does it leave for the ready scene. Guidance step 4 advances to
        // 5 on any press.
        CommonAudioMgr.Instance.PlayButton ();
        if (isGuidance) {
            if (PlayerPrefsMgr.GuidanceStep == 4) {
                PlayerPrefsMgr.GuidanceStep = 5;
            }
        }
        if (isChangePanel) {
            // A skin that was tapped but never confirmed is undone by regenerating the preview
            // with the stored skin_id at the current hp.
            if (isClickSkin && !isChooseSkin) {
                MyWorm myWorm = ConfigManager.myWormList.worms.FirstOrDefault(j => j.wormtype_id == currentWormType.id);
                ShopWormController shopWorm = GameObject.Find("ShopwormController").GetComponent<ShopWormController>();
                shopWorm.GenerateShopWorm((int)shopWorm.CameraWorm.Hp, currentWormType.id, currentWormType, myWorm.skin_id);
                isChooseSkin = false;
            }
            StartCoroutine(CloseChangeClothes());
        }else if (isOpenWormDetail) {
            CloseWormDetail();
            isOpenWormDetail = false;
            // In guided mode Back is greyed and disabled again after the detail view closes;
            // WormDetailClick turns it back on.
            if (isGuidance) {
                transform.Find("Return").GetComponent<Image>().color = new Color(80f / 255, 80f / 255, 80f / 255, 1);
                transform.FindChild("Return").GetComponent<Button>().enabled = false;
            }
            
        } else {
            canMoveWorm = false;
            // Resets the camera and stops worm movement before the scene change.
            Camera.main.transform.position = new Vector3(0,0,-10);
            App.UIComponents.CommonUI.CommonUIMgr.Instance.SceneLoading("ready");
        }
        // Flags are cleared, and SetSkinInfo re-highlights the stored skin whichever branch ran.
        isClickSkin = false;
        isChooseSkin = false;
        SetSkinInfo();
    }

    /// <summary>
    /// Dids the pruchase crystal.
    /// </summary>
    private void DidPruchaseCrystal() {
        // Handler for the crystal purchase event; only the crystal count changes there.
        transform.FindChild("Crystal").FindChild("CrystalNum").GetComponent<Text>().text = ConfigManager.user.gold_balance + String.Empty;
    }

    /// <summary>
    /// Sets the natures.
    /// </summary>
    /// <param name="nature">Nature.</param>
    /// <param name="value">Value.</param>
    /// <param name="type">Type.</param>
    private void SetNatures(Transform nature,float value, WormNatureType type) {
        // Maps a stat into 0.25 to 1 of the progress bar: (value − min) / (max − min) × 0.75 +
        // 0.25. Example: speeds from 4 to 8 and value 6 give 0.5 × 0.75 + 0.25 = 0.625; the
        // minimum gives 0.25 and the maximum 1.
        float percent = 0f, natureValue = 0f;
        string natureName = string.Empty;
        switch (type) {
            case WormNatureType.Speed:
                float num = speedMax - speedMin;
                // When every type has the same value the range is 0, so the divisor becomes twice
                // the maximum and value − min is 0, leaving the bar at 0.25.
                if(num == 0) {
                    num = speedMax * 2;
                }
                percent = 1f / num;
                natureValue = value - speedMin;
                natureName = "速度";
                break;
            case WormNatureType.Length:
                float num1 = lengthMax - lengthMin;
                if (num1 == 0) {
                    num1 = lengthMax * 2;
                }
                percent = 1f / num1;
                natureValue = value - lengthMin;
                natureName = "身长";
                break;
            case WormNatureType.Width:
                float num2 = collisionMax - collisionMin;
                if (num2 == 0) {
                    num2 = collisionMax * 2;
                }
                percent = 1f / num2;
                natureValue = value - collisionMin;
                natureName = "身宽";
                break;
            case WormNatureType.Magnet:
                float num3 = magnetMax - magnetMin;
                if (num3 == 0) {
                    num3 = magnetMax * 2;
                }
                percent = 1f / num3;
                natureValue = value - magnetMin;
                natureName = "吸力";
                break;
            default:
                break;
        }

        nature.transform.FindChild("LoadProgress").GetComponent<LoadProgress>().ProgressValue = (natureValue * percent) * 0.75f + 0.25f;
        // The label appends the value truncated to an int.
        nature.transform.FindChild("Text").GetComponent<Text>().text = natureName + (int)value;
    }

    /// <summary>
    /// Feeds the wormtype completion.
    /// </summary>
    /// <param name="response">Response.</param>
    public void FeedTheWormCompletion(string response, int id) {
        // Handles the server's answer to a star upgrade for the given player worm id. In guided
        // mode the finger hint on Upgrade is removed first. On code 200 it refreshes the user and
        // universal shards, reads the worm's new star, schedules the success panel, refreshes that
        // type's row item and upgrade panel, and grows the preview to the new star's hp with a 2 s
        // effect; any other code shows the msg text.
        JsonData data = JsonMapper.ToObject(response);
        Utils.CloseLoading();
        if (isGuidance && transform.Find("UpgradePanel").Find("Upgrade").Find("finger(Clone)") != null) {
            Destroy(transform.Find("UpgradePanel").Find("Upgrade").Find("finger(Clone)").gameObject);
        }
        if ((int)data["code"] == 200) {
        	ConfigManager.user = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;
            universalNums = ConfigManager.user.innerUser.universal_shard;
            NetWorkUtils.GetMyWorms();
            // id is the player's worm id, not a type id; the row item is then found by the worm's
            // wormtype_id.
            MyWorm myWorm = ConfigManager.myWormList.worms.FirstOrDefault(i => i.id == id);
            upgradeLevel = myWorm.star_level;
            // The delay leaves upgradeLevel stored for ShowUpgradePanel to read.
            Invoke("ShowUpgradePanel", 0.5f);
            GameObject item = null;
            foreach (GameObject t in scrollItemList) {
                if (t.GetComponent<RolesListItem>().wormType.id == myWorm.wormtype_id) {
                    item = t;
                    break;
                }
            }
            Wormtype type = item.GetComponent<RolesListItem>().wormType;
            UpdateSuipian(type,myWorm.star_level, item);
            item.transform.Find("StarIcon").GetComponent<Image>().sprite = stars[myWorm.star_level - 1];
            int index = item.GetComponent<RolesListItem>().index;
            GameObject.Find("ShopwormController").GetComponent<ShopWormController>().a = 1f;
            // Re-measures the stat ranges with the new hp; the row itself is not rebuilt here.
            GetBottomWorms();
            Worm cameraWorm = GameObject.Find("ShopwormController").GetComponent<ShopWormController>().CameraWorm;
            // Preview hp jumps to the new star's value; 3 stars, for example, give 100.
            cameraWorm.Hp = (uint)WormStar[myWorm.star_level - 1];
            GameObject upLevel = (GameObject)Instantiate(Resources.Load("Effect/UPLevel2"));
            upLevel.transform.parent = cameraWorm.GameObject.transform;
            upLevel.transform.localPosition = Vector3.zero;
            // The effect is sized to 20 node widths of the preview worm.
            float wid = 20 * cameraWorm.NodeWidth;
            upLevel.GetComponent<HTSpriteSheet>().size = new Vector3(wid,wid,wid);
            // rushing stays on until Waiting2s clears it and destroys the effect two seconds
            // later.
            cameraWorm.rushing = true;
            StartCoroutine(Waiting2s(cameraWorm, upLevel));
            scrollItemList[index] = item;
        } else {
            string errorInfo = (string)data["msg"];
            Utils.ShowDialogCommon(errorInfo, GameObject.Find("MainCanvas"), null);
        }
        

    }

    /// <summary>
    /// Fills the success panel with the previous star's values from entry upgradeLevel − 2 and the
    /// new star's values from entry upgradeLevel − 1, so upgrading to 3 stars shows entries 1 and
    /// 2. It needs an upgradeLevel of at least 2.
    /// </summary>
    private void ShowUpgradePanel() {
        transform.Find("UpgradeSuccess").Find("StarIcon").GetComponent<Image>().sprite = stars[upgradeLevel-1];
        transform.Find("UpgradeSuccess").Find("LengthUpgrade").Find("Text").GetComponent<Text>().text = ConfigManager.wormStarLevels[upgradeLevel - 2].birth_hp + string.Empty;
        transform.Find("UpgradeSuccess").Find("LengthUpgrade").Find("UpgradeText").GetComponent<Text>().text = ConfigManager.wormStarLevels[upgradeLevel - 1].birth_hp + string.Empty;
        transform.Find("UpgradeSuccess").Find("Fuhuo").Find("Text").GetComponent<Text>().text = ConfigManager.wormStarLevels[upgradeLevel - 2].rebirth_per+"%";
        transform.Find("UpgradeSuccess").Find("Fuhuo").Find("UpgradeText").GetComponent<Text>().text = ConfigManager.wormStarLevels[upgradeLevel - 1].rebirth_per + "%";
        // The OK button closes the panel and, in guided mode, reports firstLevelUpWorm; that
        // callback ends guided mode only at steps 8 or 9.
        transform.Find("UpgradeSuccess").Find("Button").GetComponent<Button>().onClick.AddListener(() => {
            CommonAudioMgr.Instance.PlayButton ();
            StartCoroutine(ScaleYClose(transform.Find("UpgradeSuccess").gameObject, 0));
            if (isGuidance) {
                StartCoroutine(NetWorkUtils.DoneGuadiance("firstLevelUpWorm", delegate (string res) {
                    if (PlayerPrefsMgr.GuidanceStep == 9 || PlayerPrefsMgr.GuidanceStep == 8) {
                        GetComponent<Guidance>().GuidanceFirstFeedCompletion();
                        isGuidance = false;
                    }
                }));
            }

        });
        StartCoroutine(ScaleYOpen(transform.Find("UpgradeSuccess").gameObject, 1));
    }
    /// <summary>
    /// Scales the panel open on y over 0.2 s, then shrinks the star icon to 1; ScaleYClose leaves
    /// the icon at 3, so each opening animates it down from 3.
    /// </summary>
    IEnumerator ScaleYOpen(GameObject panel, float scaleY) {
        Hashtable scaleArgs = new Hashtable();
        scaleArgs.Add("easeType", iTween.EaseType.linear);
        scaleArgs.Add("time", 0.2f);
        scaleArgs.Add("loopType", "none");
        scaleArgs.Add("y", scaleY);
        iTween.ScaleTo(panel, scaleArgs);
        yield return new WaitForSeconds(0.2f);
        ScaleXY(transform.Find("UpgradeSuccess").Find("StarIcon").gameObject, 1, 1);

    }

    /// <summary>
    /// Closes the panel on y and resets the star icon to scale 3 for the next opening.
    /// </summary>
    IEnumerator ScaleYClose(GameObject panel, float scaleY) {
        Hashtable scaleArgs = new Hashtable();
        scaleArgs.Add("easeType", iTween.EaseType.linear);
        scaleArgs.Add("time", 0.2f);
        scaleArgs.Add("loopType", "none");
        scaleArgs.Add("y", scaleY);
        iTween.ScaleTo(panel, scaleArgs);
        yield return new WaitForSeconds(0.2f);
        ScaleXY(transform.Find("UpgradeSuccess").Find("StarIcon").gameObject, 3, 3);
    }

    void ScaleXY(GameObject panel, float scaleX, float scaleY) {
        Hashtable scaleArgs = new Hashtable();
        scaleArgs.Add("easeType", iTween.EaseType.linear);
        scaleArgs.Add("time", 0.2f);
        scaleArgs.Add("loopType", "none");
        scaleArgs.Add("x", scaleX);
        scaleArgs.Add("y", scaleY);
        iTween.ScaleTo(panel, scaleArgs);
    }
    IEnumerator Waiting2s(Worm worm, GameObject upLevel) {
        yield return new WaitForSeconds(2f);
        Destroy(upLevel);
        worm.rushing = false;
    }
    /// <summary>
    /// Buys the wormtype completion.
    /// </summary>
    /// <param name="data">Data.</param>
    public void BuyWormCompletion(JsonData data, int wormTypeID) {
        CloseLoading();
        if ((int)data["code"] != 200) {
            Utils.ShowDialogCommon(Localization.Instance.CallFail + (string)data["msg"], GameObject.Find("MainCanvas"), null);
            return;
        }
        ConfigManager.user = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;
        universalNums = ConfigManager.user.innerUser.universal_shard;
		print("--goumai----unitver:"+universalNums);

        if (isGuidance) {
            CloseTowFinger();
            // Once the server records firstBuyWorm, the callback sets step 5 and ends guided mode.
            StartCoroutine(NetWorkUtils.DoneGuadiance("firstBuyWorm",delegate(string res) {
                PlayerPrefsMgr.GuidanceStep = 5;
                GetComponent<Guidance>().GuidanceBuyWormCompletion();
                isGuidance = false;
            }));
        }
        
        NetWorkUtils.GetMyWorms();
        GameObject item = null;
        // Stops at the row item that shows the bought type.
        for (int i = 0; i < scrollItemList.Count; i++) {
            item = scrollItemList[i];
            if (item.GetComponent<RolesListItem>().wormType.id == wormTypeID) {
                break;
            }
        }
        if (item == null) {
            Utils.ShowDialogCommon(Localization.Instance.CallFail, GameObject.Find("MainCanvas"), null);
        }
        Wormtype type = item.GetComponent<RolesListItem>().wormType;
        // The purchase is reported only in the production environment.
        if (ConfigManager.currentEnvriment.Equals("production")) {
            Umeng.GA.Buy(type.id+":worm",1,type.price);
        }
        item.transform.FindChild("Lock").gameObject.SetActive(false);
        UpdateSuipian(type, type.star_level,item);

        
        // Stored so that InitScroll selects the bought type after the rebuild below.
        SeceltWormTypeId = item.GetComponent<RolesListItem>().wormType.id;
        GameObject.Find("ShopwormController").GetComponent<ShopWormController>().a = 1f;
        // Re-sorting places the newly owned type among the owned ones before every old item is
        // destroyed and the row is rebuilt.
        GetBottomWorms();
        for (int i = 0; i < scrollItemList.Count; i++) {
            Destroy(scrollItemList[i]);
        }
        scrollItemList.RemoveRange(0, scrollItemList.Count);
        InitScroll();
        // The bought type is no longer unowned, so the sleep effect under the preview worm is
        // destroyed.
        Destroy(GameObject.Find("WormLayer").transform.FindChild("Worm(Clone)").FindChild("Sleep(Clone)").gameObject);
        
        GameObject upLevel = (GameObject)Instantiate(UplevelEffect);
        // The level-up effect is parented to the second child of WormLayer, sized to 20 node
        // widths, and destroyed after 2.4 s.
        upLevel.transform.parent = GameObject.Find("WormLayer").transform.GetChild(1);
        upLevel.transform.localPosition = Vector3.zero;
        float wid = 20 * GameObject.Find("ShopwormController").GetComponent<ShopWormController>().CameraWorm.NodeWidth;
        upLevel.GetComponent<HTSpriteSheet>().size = new Vector3(wid, wid, wid);
        Destroy(upLevel, 2.4f);
    }


    /// <summary>
    /// Starts the loading.
    /// </summary>
    /// <returns>The loading.</returns>
    /// <param name="scene">Scene.</param>
    private IEnumerator StartLoading(string scene) {
        // Starts loading the scene with activation held, releases it after one frame end, and
        // re-enables worm movement.
        AsyncOperation op = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scene);
        op.allowSceneActivation = false;
        yield return new WaitForEndOfFrame();
        op.allowSceneActivation = true;
        canMoveWorm = true;
    }


    /// <summary>
    /// Creates the worm.
    /// </summary>
    /// <returns>The worm.</returns>
    /// <param name="hp">Hp.</param>
    /// <param name="type">Type.</param>
    private Worm CreateWorm(int hp, Wormtype type) {
        // Builds a standalone worm at the origin only to read its size, speed and magnet values;
        // the type id serves as both its id and its worm type id.
        Worm worm = new Worm(false);
        worm.bornTime = Time.time;
        float x = 0;
        float y = 0;
        int skinId = type.id;
        worm.body.Add(new float[] { x, y });
        worm.PushWayPoint(x, y, (long)(Time.time * 1000));
        worm.name = ConfigManager.nickname;
        worm.Hp = (uint)hp;
        // The type id is cast to byte for SetWormTypeId, so ids above 255 wrap modulo 256.
        worm.SetWormTypeId((byte)skinId);
        worm.Alive = true;
        worm.Id = (uint)skinId;
        return worm;
    }

    /// <summary>
    /// Measures one type at hp, with negative hp replaced by 10, and widens the four shared ranges
    /// that SetNatures scales against.
    /// </summary>
    private void GetMaxAndMinNatureValue(int hp,Wormtype type) {
        if (hp < 0) {
            hp = 10;
        }
        Worm worm = CreateWorm(hp, type);
        float width = worm.NodeWidth;
        float speed = worm.realSpeed;
        float magnetWidth = worm.magnetWidth;
        float length = worm.GetBodyLength();
        speedMax = Mathf.Max(speedMax, speed);
        speedMin = Mathf.Min(speedMin, speed);
        magnetMax = Mathf.Max(magnetMax, magnetWidth);
        magnetMin = Mathf.Min(magnetMin, magnetWidth);
        lengthMax = Mathf.Max(lengthMax, length);
        lengthMin = Mathf.Min(lengthMin, length);
        collisionMax = Mathf.Max(collisionMax, width);
        collisionMin = Mathf.Min(collisionMin, width);
    }
    /// <summary>
    /// Natures the reload data.
    /// </summary>
    /// <param name="hp">Hp.</param>
    /// <param name="type">Type.</param>
    private void ReloadNaturePanel(int hp, Wormtype type) {
        // Measures the type at hp, with 0 or less replaced by 10, and writes the four bars: Speed,
        // Height for length, Width for node width and Suction for magnet width.
        if (hp <= 0) {
            hp = 10;
        }
        Worm worm = CreateWorm(hp, type);
        float width = worm.NodeWidth;
        float speed = worm.realSpeed;
        float magnetWidth = worm.magnetWidth;
        float length = worm.GetBodyLength();

        SetNatures(propertyPanel.FindChild("Speed"), speed, WormNatureType.Speed);
        SetNatures(propertyPanel.FindChild("Height"), length, WormNatureType.Length);
        SetNatures(propertyPanel.FindChild("Width"), width, WormNatureType.Width);
        SetNatures(propertyPanel.FindChild("Suction"), magnetWidth, WormNatureType.Magnet);

    }

    /// <summary>
    /// Valids the receipt completion.
    /// </summary>
    /// <param name="data">Data.</param>
    /// <param name="serverTransactionID">Server transaction I.</param>
    public void ValidReceiptCompletion(JsonData data, string serverTransactionID) {
    }


    /// <summary>
    /// Shows the loading.
    /// </summary>
    /// <param name="isShowTip">If set to <c>true</c> is show tip.</param>
    public static void ShowLoading(bool isShowTip) {

        // Static; parents the loading panel to the object found by the name ShopPanel, centred at
        // scale 1.
        GameObject loading = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("loading/LoadingPanel") as GameObject);
        loading.transform.SetParent(GameObject.Find("ShopPanel").transform);
        loading.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0);
        loading.transform.localScale = new Vector3(1, 1);
        // The tip text shows only when isShowTip is set.
        if (isShowTip) {
            loading.transform.Find("Text").gameObject.SetActive(true);
        }else {
            loading.transform.Find("Text").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the loading.
    /// </summary>
    public static void CloseLoading() {
        // Finds the clone by name, so each call destroys at most one loading panel.
        if (GameObject.Find("LoadingPanel(Clone)") != null) {
            Destroy(GameObject.Find("LoadingPanel(Clone)"));
        }
    }

    /// <summary>
    /// Shows the crystal panel.
    /// </summary>
    public void ShowCrystalPanel() {
        // Shows the black mask, activates the existing BuyCrystalPanel clone and moves it to the
        // last sibling so it draws above the other children.
        CommonAudioMgr.Instance.PlayWindow ();
        Utils.AppearBlackMaskPanel(transform.parent);
        transform.parent.Find("BuyCrystalPanel(Clone)").gameObject.SetActive(true);
        transform.parent.Find("BuyCrystalPanel(Clone)").SetAsLastSibling();
    }

    /// <summary>
    /// Starts the change clothes.
    /// </summary>
    public IEnumerator StartChangeClothes() {
        // Flags are set before the animation so Back and the skin handlers treat the panel as open
        // at once. The 0.3 s wait matches the slide-out, so the skin panel enters after the other
        // panels leave.
        isChangePanel = true;
        isChooseSkin = false;
        RightPanelMoveRight();
        yield return new WaitForSeconds(0.3f);
        ChangePanelMoveRight();
    }

    /// <summary>
    /// Closes the change clothes.
    /// </summary>
    public IEnumerator CloseChangeClothes() {
        // Reverse order: the stat panels come back first, and the skin panel leaves after 0.3 s.
        isChangePanel = false;
        isClickSkin = false;
        RightPanelMoveLeft();
        yield return new WaitForSeconds(0.3f);
        ChangePanelMoveLeft();
    }

    /// <summary>
    /// Changes the panel move right.
    /// </summary>
    private void ChangePanelMoveRight() {
        Hashtable moveRightArgs = new Hashtable();
        moveRightArgs.Add("easeType", iTween.EaseType.easeOutExpo);
        moveRightArgs.Add("time", 0.3f);
        moveRightArgs.Add("loopType", "none");
        // Moves the skin panel to x Screen.width, its position while open; ChangePanelMoveLeft
        // moves it a scaled panel width further right.
        moveRightArgs.Add("x", Screen.width);
        iTween.MoveTo(changePanel, moveRightArgs);
    }



    /// <summary>
    /// Changes the panel move left.
    /// </summary>
    private void ChangePanelMoveLeft() {
        Hashtable moveLeftArgs = new Hashtable();
        moveLeftArgs.Add("easeType", iTween.EaseType.easeOutExpo);
        moveLeftArgs.Add("time", 0.3f);
        moveLeftArgs.Add("loopType", "none");
        // Pushes the skin panel out by its width scaled by Screen.width / 1334; on a 1334-wide
        // screen a 400-wide panel ends at 1734.
        moveLeftArgs.Add("x", Screen.width + changePanel.GetComponent<RectTransform>().sizeDelta.x * (Screen.width / 1334f));
        iTween.MoveTo(changePanel, moveLeftArgs);
    }



    /// <summary>
    /// Rights the panel move right.
    /// </summary>
    private void RightPanelMoveRight() {
        // p scales design widths to the screen: a width of 1334 gives p 1 and 667 gives 0.5.
        float p = Screen.width / 1334f;
        Hashtable moveRightArgs = new Hashtable();
        moveRightArgs.Add("easeType", iTween.EaseType.easeInExpo);
        moveRightArgs.Add("time", 0.3f);
        moveRightArgs.Add("loopType", "none");
        // The one Hashtable is reused for each panel, and Hashtable.Add throws on an existing key,
        // so x is removed before each new value.
        moveRightArgs.Remove("x");
        moveRightArgs.Add("x", Screen.width + propertyPanel.GetComponent<RectTransform>().sizeDelta.x * p);
        iTween.MoveTo(propertyPanel.gameObject, moveRightArgs);
        moveRightArgs.Remove("x");
        moveRightArgs.Add("x", -changeClothesPanel.GetComponent<RectTransform>().sizeDelta.x * p);
        iTween.MoveTo(changeClothesPanel.gameObject, moveRightArgs);
        moveRightArgs.Remove("x");
        moveRightArgs.Add("x", Screen.width + skillPanel.GetComponent<RectTransform>().sizeDelta.x * p);
        iTween.MoveTo(skillPanel.gameObject, moveRightArgs);
    }



    /// <summary>
    /// Rights the panel move left.
    /// </summary>
    private void RightPanelMoveLeft() {
        // Restores the default layout: the info, upgrade and change-clothes panels at x 0, and the
        // property and skill panels at Screen.width.
        Hashtable moveLeftArgs = new Hashtable();
        moveLeftArgs.Add("easeType", iTween.EaseType.easeInExpo);
        moveLeftArgs.Add("time", 0.3f);
        moveLeftArgs.Add("loopType", "none");
        moveLeftArgs.Add("x", 0);
        iTween.MoveTo(infoPanel.gameObject, moveLeftArgs);
        moveLeftArgs.Remove("x");
        moveLeftArgs.Add("x", 0);
        iTween.MoveTo(upgradePanel.gameObject, moveLeftArgs);
        moveLeftArgs.Remove("x");
        moveLeftArgs.Add("x", Screen.width);
        iTween.MoveTo(propertyPanel.gameObject, moveLeftArgs);
        moveLeftArgs.Remove("x");
        moveLeftArgs.Add("x", 0);
        iTween.MoveTo(changeClothesPanel.gameObject, moveLeftArgs);
        moveLeftArgs.Remove("x");
        moveLeftArgs.Add("x", Screen.width);
        iTween.MoveTo(skillPanel.gameObject, moveLeftArgs);
    }
    /// <summary>
    /// Inits the skin panel.
    /// </summary>
    public void InitSkinPanel() {
        // Must run before any CreateItem call: it captures the unexpanded content size, the
        // skin_item prefab and the grid cell width.
        skinContentSize = skinContent.GetComponent<RectTransform>().sizeDelta;
        skin_item = Resources.Load<GameObject>("Perfabs/UIPerfabs/skin_item");
        skin_item_width = skinContent.GetComponent<GridLayoutGroup>().cellSize.x;
    }

    /// <summary>
    /// Sets the skin info.
    /// </summary>
    public void SetSkinInfo() {
        // Loads the worm list when it is missing, because the stored skin id for chooseWormId is
        // read from it.
        if (ConfigManager.myWormList.worms == null) {
            ConfigManager.myWormList = NetWorkUtils.GetMyWorms();
        }
        int selectSkinId = ConfigManager.myWormList.worms.FirstOrDefault(j => j.wormtype_id == chooseWormId).skin_id;
        Skin model = null;
        // Highlights the stored skin and makes it the current index, moving the previous current
        // index to skinClickOld; every other item is turned white.
        for (int i = 0; i < skinList.Count; i++) {
            if (skinList[i].id == selectSkinId) {
                skinItemList[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/roleItem_yellow");
                model = skinList[i];
                skinId = selectSkinId;
                skinClickOld = skinClickNew;
                skinClickNew = i;
            }
            else {
                skinItemList[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/roleItem_white");
            }
        }
        // With no stored skin in the list, the info panel and content size are left unchanged.
        if (model == null) {
            return;
        }
        if (model.free) {
            skinInfoPanel.transform.Find("already").gameObject.SetActive(true);
            skinInfoPanel.transform.Find("price").gameObject.SetActive(false);
        } else {
            SkinInfoUI(model);
        }
        // Content grows to count × (cell + 15) when that is at least the scroll view width, and
        // otherwise returns to the saved size.
        if (skinScroll.GetComponent<RectTransform>().sizeDelta.x <= skinList.Count * (skin_item_width + 15)) {
            skinContent.GetComponent<RectTransform>().sizeDelta = new Vector2(skinList.Count * (skin_item_width + 15), skinContentSize.y);
        } else {
            skinContent.GetComponent<RectTransform>().sizeDelta = skinContentSize;
        }
    }


    /// <summary>
    /// Chooses the skin button.
    /// </summary>
    public void ChooseSkinBtn() {
        CommonAudioMgr.Instance.PlayButton ();
        if (chooseWormId == -1) {
            return;
        }
        // free here means owned: it becomes 1 when skinId is among the owned ids.
        int free = 0;
        for (int i = 0; i < mySkinListId.Count; i++) {
            if (skinId == mySkinListId[i]) {
                free = 1;
                break;
            }
        }
        if (free == 0 && !skinList[skinClickNew].free) {  // 玩家未拥有此皮肤
            string buytype = "diamond";
            Skin model = null;
            for (int i = 0; i < skinList.Count; i++) {
                if (skinList[i].id == skinId) {
                    model = skinList[i];
                    break;
                }
            }
            // Fetches the backpack to see whether the skin's shard resource covers
            // exchange_number; if it does, the skin is bought with shards, otherwise with diamonds
            // after the loop.
            StartCoroutine(NetWorkUtils.GetMyGoods(new NetWorkUtils.NetworkCompletion(
            delegate (string response) {
                Backpack bp = JSON.Parse<Backpack>(response);
                foreach (Resourcetypes res in ConfigManager.resourcetypes) {
                    if (res.type_id == model.id && res.type.Equals("shard_skin")) {
                        BackpackRes reInfo = bp.resources.FirstOrDefault(j =>
                            j.strid == res.strid);
                        if (reInfo.number >= model.exchange_number) {
                            // buytype changes to shard before the call, so the diamond fallback
                            // below is skipped.
                            buytype = "shard";
                            BuyWormSkin(buytype);
                        }
                    }
                }
                if (buytype.Equals("diamond")) {
                    BuyWormSkin(buytype);
                }
            })));
        } else {
            // An owned or free skin is only assigned. On code 200 the choice is confirmed, the
            // panel closes, and GetMyWorms and GetBottomWorms run again.
            int wormId = ConfigManager.myWormList.worms.FirstOrDefault(j => j.wormtype_id == chooseWormId).id;
            StartCoroutine(NetWorkUtils.SetWormsSkin(wormId, skinId, new NetWorkUtils.NetworkCompletion(
                delegate (string response) {
                    JsonData data = JsonMapper.ToObject(response);
                    int code = (int)data["code"];
                    if (code == 200) {
                        isChooseSkin = true;
                        StartCoroutine(CloseChangeClothes());
                        NetWorkUtils.GetMyWorms();
                        GetBottomWorms();
                    } else {

                    }
                })));
        }
    }

    /// <summary>
    /// Buys skinId with the given currency. On code 200 it immediately assigns the skin to the
    /// chosen type's worm, then closes the panel and rebuilds the skin data. A failed buy shows
    /// msg; a failed assign shows nothing.
    /// </summary>
    private void BuyWormSkin(string buytype) {
        StartCoroutine(NetWorkUtils.BuyWormsSkin(skinId, buytype, new NetWorkUtils.NetworkCompletion(
        delegate (string rr) {
            JsonData data = JsonMapper.ToObject(rr);
            int code = (int)data["code"];
            if (code == 200) {
                Umeng.GA.Buy(skinId+":skin", 1, skinList[skinClickNew].price);
                NetWorkUtils.GetMyWorms();
                int wormId = ConfigManager.myWormList.worms.FirstOrDefault(j => j.wormtype_id == chooseWormId).id;
                StartCoroutine(NetWorkUtils.SetWormsSkin(wormId, skinId, new NetWorkUtils.NetworkCompletion(
                delegate (string re) {
                    JsonData da = JsonMapper.ToObject(re);
                    int cod = (int)da["code"];
                    if (cod == 200) {
                        isChooseSkin = true;
                        StartCoroutine(CloseChangeClothes());
                        NetWorkUtils.GetMyWorms();
                        UpdateSkinUI();

                    } else {

                    }
                })));
            } else {
                Utils.ShowDialogCommon((string)data["msg"], GameObject.Find("MainCanvas"), null);
            }
        })));
    }


    /// <summary>
    /// Updates the skin UI.
    /// </summary>
    public void UpdateSkinUI() {
        // Reloads the owned skin ids and rebuilds the skin row. It always resets the chosen type
        // to wormTypeList[0], so the row shows the first type's skins afterwards. A non-200 code
        // leaves everything as it was.
        StartCoroutine(NetWorkUtils.GetWormsSkin(new NetWorkUtils.NetworkCompletion(
        delegate (string response) {
            JsonData data = JsonMapper.ToObject(response);
            int code = (int)data["code"];
            if (code == 200) {
                // Old items are destroyed before the lists are cleared; the deferred Destroy keeps
                // the child count fixed during the loop.
                for (int j = 0; j < skinContent.transform.GetChildCount(); j++) {
                    Destroy(skinItemList[j]);
                }
                mySkinListId.Clear();
                skinList.Clear();
                skinItemList.Clear();
                JsonData ids = data["ids"];
                int k = ids.Count;
                for (int m = 0; m < k; m++) {
                    mySkinListId.Add((int)ids[m]);
                }
                currentWormType = wormTypeList[0];
                chooseWormId = wormTypeList[0].id;
                foreach (Skin model in ConfigManager.skins.Values) {
                    if (model.wormtype_id == chooseWormId) {
                        if (model.visible == 1 || mySkinListId.Contains(model.id)) {
                            skinList.Add(model);
                        }
                    }
                }
                for (int j = 0; j < skinList.Count; j++) {
                    CreateItem(j, skinList[j]);
                }
                SetSkinInfo();
            }
        })));
    }


    /// <summary>
    /// Creates the item.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="model">Model.</param>
    public void CreateItem(int name, Skin model) {
        // Adds one skin item to the row; name is its index in skinList and becomes the object
        // name. The lock shows for a skin that is neither free nor owned.
        GameObject temp = GameObject.Instantiate(skin_item);
        temp.name = name + string.Empty;
        skinItemList.Add(temp);
        temp.transform.parent = skinContent.transform;
        temp.transform.localScale = new Vector3(1, 1, 1);
        temp.transform.Find("Text").GetComponent<Text>().text = model.name_zh;
        temp.transform.Find("Image").GetChild(0).GetComponent<Image>().sprite= ConfigManager.skins[model.id].head;
        if (model.free) {
            temp.transform.Find("Image").FindChild("lock").gameObject.SetActive(false);
        }else {
            int flag = 0;
            for (int i = 0; i < mySkinListId.Count; i++) {
                if (model.id == mySkinListId[i]) {
                    flag = 1;
                }
            }
            
            if (flag == 0) {
                temp.transform.Find("Image").FindChild("lock").gameObject.SetActive(true);
            } else {
                temp.transform.Find("Image").FindChild("lock").gameObject.SetActive(false);
            }
        }
        
        temp.GetComponent<Button>().onClick.AddListener(() => {
            CommonAudioMgr.Instance.PlayButton ();
            // The item name gives its index; tapping the current skin does nothing.
            if (int.Parse(temp.name) == skinClickNew) {
                return;
            }
            // Moves the yellow highlight from the old index to the new one and records the new
            // skin for ChooseSkinBtn.
            skinClickOld = skinClickNew;
            skinClickNew = int.Parse(temp.name);
            skinItemList[skinClickNew].GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/roleItem_yellow");

            skinItemList[skinClickOld].GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/roleItem_white");
            
            
   
            skinId = skinList[skinClickNew].id;
            model = skinList[skinClickNew];
            isClickSkin = true;
            // Paid skins go through SkinInfoUI; free ones show the already marker and the select
            // button sprite.
            if (!skinList[skinClickNew].free) {
                SkinInfoUI(model);
            } else {
                skinInfoPanel.gameObject.transform.Find("already").gameObject.SetActive(true);
                skinInfoPanel.gameObject.transform.Find("price").Find("Text").GetComponent<Text>().text = skinList[skinClickNew].gold_price + string.Empty;
                skinInfoPanel.gameObject.transform.Find("price").gameObject.SetActive(false);
                skinInfoPanel.gameObject.transform.Find("ChangeBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/xuanze");
            }
            // The preview keeps its hp (size) and only swaps the skin.
            ShopWormController shopWorm = GameObject.Find("ShopwormController").GetComponent<ShopWormController>();
            shopWorm.GenerateShopWorm((int)shopWorm.CameraWorm.Hp, currentWormType.id, currentWormType, skinList[skinClickNew].id);
        });
        // Content width here is compared with the saved content size, not with the scroll view
        // width as in SetSkinInfo.
        if (skinContentSize.x <= skinList.Count * (skin_item_width + 15)) {
            skinContent.GetComponent<RectTransform>().sizeDelta = new Vector2(skinList.Count * (skin_item_width + 15), skinContentSize.y);
        } else {
            skinContent.GetComponent<RectTransform>().sizeDelta = skinContentSize;
        }

    }

    /// <summary>
    /// Skins the info U.
    /// </summary>
    /// <param name="model">Model.</param>
    public void SkinInfoUI(Skin model) {
        // Ownership is checked for skinList[skinClickNew], so skinClickNew must point at the skin
        // being shown.
        int free = 0;
        for (int i = 0; i < mySkinListId.Count; i++) {
            if (skinList[skinClickNew].id == mySkinListId[i]) {
                free = 1;
            }
        }
        // An unowned skin shows its price block: the gold price is hidden when it is 0, and the
        // shard cost is hidden when exchange_number is 0.
        if (free == 0) {
            skinInfoPanel.gameObject.transform.Find("already").gameObject.SetActive(false);
            skinInfoPanel.gameObject.transform.Find("price").gameObject.SetActive(true);
            skinInfoPanel.gameObject.transform.Find("price").Find("Text").GetComponent<Text>().text = skinList[skinClickNew].gold_price + string.Empty;
            skinInfoPanel.gameObject.transform.Find("ChangeBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/jiesuo");
            if (model.gold_price == 0) {
                skinInfoPanel.gameObject.transform.Find("price").Find("Text").gameObject.SetActive(false);
                skinInfoPanel.gameObject.transform.Find("price").Find("Image").gameObject.SetActive(false);
            } else {
                skinInfoPanel.gameObject.transform.Find("price").Find("Text").GetComponent<Text>().text = model.gold_price + string.Empty;
                skinInfoPanel.gameObject.transform.Find("price").Find("Text").gameObject.SetActive(true);
                skinInfoPanel.gameObject.transform.Find("price").Find("Image").gameObject.SetActive(true);
            }
            if (model.exchange_number == 0) {
                skinInfoPanel.gameObject.transform.Find("price").Find("Text (1)").gameObject.SetActive(false);
                skinInfoPanel.gameObject.transform.Find("price").Find("Image (1)").gameObject.SetActive(false);                
            }else {
                skinInfoPanel.gameObject.transform.Find("price").Find("Text (1)").gameObject.SetActive(true);
                skinInfoPanel.gameObject.transform.Find("price").Find("Image (1)").gameObject.SetActive(true);
                // Only the first shard resource for this skin is fetched; the label shows owned
                // and needed shards, white when there are enough and red otherwise.
                foreach (Resourcetypes res in ConfigManager.resourcetypes) {
                    if (res.type_id == model.id && res.type.Equals("shard_skin")) {
                        StartCoroutine(NetWorkUtils.GetMyGoods(new NetWorkUtils.NetworkCompletion(
                        delegate (string response) {
                            Backpack bp = JSON.Parse<Backpack>(response);
                            BackpackRes reInfo = bp.resources.FirstOrDefault(j =>
                                j.strid == res.strid);
                            if (reInfo.number >= model.exchange_number) {
                              skinInfoPanel.gameObject.transform.Find("price").Find("Text (1)").GetComponent<Text>().color = Color.white;
                            }else {
                              skinInfoPanel.gameObject.transform.Find("price").Find("Text (1)").GetComponent<Text>().color = Color.red;
                            }
                            skinInfoPanel.gameObject.transform.Find("price").Find("Text (1)").GetComponent<Text>().text = "碎片" + reInfo.number + "/" + model.exchange_number;
                        })));
                        break;
                    }
                }
            }
        } else {
            skinInfoPanel.gameObject.transform.Find("already").gameObject.SetActive(true);
            skinInfoPanel.gameObject.transform.Find("price").gameObject.SetActive(false);
            skinInfoPanel.gameObject.transform.Find("ChangeBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("shop/xuanze");
        }
    }


    /// <summary>
    /// Worms the detail click.
    /// </summary>
    public void WormDetailClick() {
        // Opens the detail view: Back is re-enabled in guided mode, the side panels slide out, and
        // the left panels shift left by the info panel's scaled width. NewSkillPanel opens after
        // 0.2 s, matching the slide time.
        CommonAudioMgr.Instance.PlayButton ();
        if (isGuidance) {
            transform.Find("Return").GetComponent<Image>().color = new Color(255f / 255, 255f / 255, 255f / 255, 1);
            transform.FindChild("Return").GetComponent<Button>().enabled = true;
        }
        isOpenWormDetail = true;
        RightPanelMoveRight();
        Hashtable moveLeftArgs = new Hashtable();
        moveLeftArgs.Add("easeType", iTween.EaseType.linear);
        moveLeftArgs.Add("time", 0.2f);
        moveLeftArgs.Add("loopType", "none");
        moveLeftArgs.Add("x", -(infoPanel.GetComponent<RectTransform>().sizeDelta.x * (Screen.width / 1334f)));
        iTween.MoveTo(infoPanel.gameObject, moveLeftArgs);
        iTween.MoveTo(upgradePanel.gameObject, moveLeftArgs);
        iTween.MoveTo(changeClothesPanel.gameObject, moveLeftArgs);
        Invoke("OpenNewSkillPanel",0.2f);
    }

    public void OpenNewSkillPanel() {
        newSkillPanel.GetComponent<NewSkillPanel>().OpenPanel();
    }

    /// <summary>
    /// Closes the worm detail.
    /// </summary>
    private void CloseWormDetail() {
        // Closes NewSkillPanel first and slides the panels back 0.2 s later, the reverse of
        // WormDetailClick.
        newSkillPanel.GetComponent<NewSkillPanel>().ClosePanel();
        Invoke("CloseNewSkillPanel", 0.2f);
    }


    /// <summary>
    /// Closes the new skill panel.
    /// </summary>
    public void CloseNewSkillPanel() {
        RightPanelMoveLeft();
        Hashtable moveLeftArgs = new Hashtable();
        moveLeftArgs.Add("easeType", iTween.EaseType.linear);
        moveLeftArgs.Add("time", 0.2f);
        moveLeftArgs.Add("loopType", "none");
        moveLeftArgs.Add("x", 0);
        iTween.MoveTo(infoPanel.gameObject, moveLeftArgs);
        iTween.MoveTo(upgradePanel.gameObject, moveLeftArgs);
        iTween.MoveTo(changeClothesPanel.gameObject, moveLeftArgs);
    }

    public void ShowMoveFinger() {
        // Points the move finger at the fifth row item, so the row needs at least five items, and
        // also shows the upgrade finger.
        float x = scroll.content.transform.GetChild(4).GetComponent<RectTransform>().anchoredPosition.x;
        Utils.ShowMoveFinger(transform, -310, 0, x);
        ShowUpgradeFinger();
    }

    public void ShowUpgradeFinger() {
        // Fixed offset of the finger from the Upgrade button.
        Vector2 x = new Vector2(153, -96);
        Utils.ShowScaleFinger(upgradePanel.Find("Upgrade").transform, x);
    }

    public void ShowScaleFinger() {
        // The offset is twice the back button's anchored position.
        Vector2 width = btnBack.GetComponent<RectTransform>().anchoredPosition;
        Vector2 x = new Vector2(width.x * 2, width.y * 2);
        Utils.ShowScaleFinger(btnBack.transform, x);
    }

    public void CloseTowFinger() {
        // Removes the panel-level finger and the one on Upgrade, whichever exist.
        if (transform.Find("finger(Clone)") != null) {
            Destroy(transform.Find("finger(Clone)").gameObject);
        }
        if (transform.Find("UpgradePanel").Find("Upgrade").Find("finger(Clone)") != null) {
            Destroy(transform.Find("UpgradePanel").Find("Upgrade").Find("finger(Clone)").gameObject);
        }
    }
    public void GetSuiPian() {
        CommonAudioMgr.Instance.PlayButton ();
        // Both dialog buttons load the Ready scene, choosing NewIndexManager page 1 or page 2.
        Utils.CancleDialog("想要更多碎片？\n你可以在商店购买或者开启宝箱获得！", gameObject,"去商店", "开宝箱", () => {
            App.UIComponents.CommonUI.CommonUIMgr.Instance.SceneLoading("Ready");
            NewIndexManager.CURRENTPAGE = 1;
        }, () => {
            App.UIComponents.CommonUI.CommonUIMgr.Instance.SceneLoading("Ready");
            NewIndexManager.CURRENTPAGE = 2;
        });
    }
}

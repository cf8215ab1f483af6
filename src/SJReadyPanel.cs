/*
 * Runs the lobby of a paid mode priced by ConfigManager.timingPrice. It shows the player's candy
 * and crystal balances, today's bonus pool, yesterday's top winner and a weekly ranking, and it
 * starts a match after payment. Each enable requests the bonus pool into the static bonusPoolModel
 * and then calls Init, which fills the pool views and requests the ranking for
 * InitScrollAndContent. StartGameAction checks the balance, pays, and on success creates a Room
 * whose queue callbacks lead into GameScene. While this is pending, staticImg is shown as a
 * blocker.
 */
using UnityEngine;
using DG.Tweening;
using System;
using LitJson;
using UnityEngine.UI;
using System.Collections.Generic;

public class SJReadyPanel : MonoBehaviour {

    [SerializeField]
    private Button rule;
    public Text candyNumText;
    public Text crystalNumText;

    public Text todayBonusPool;

    public Image avatar;
    public Text nickName;
    public Text candyAwardNum;

    public Text gamePrice;

    public OneDayBonusPool bounsPoolToday;
    public OneDayBonusPool bounsPoolYestoday;

    GameObject scenesLoading;

    /// <summary>
    /// The field is static, so the last fetched pool outlives this panel and is shared by every
    /// instance.
    /// </summary>
    public static BonusPool bonusPoolModel;

    public GameObject staticImg;

    public GameObject yesterView;

    public static int i = 0;


    public GameObject scrollRect;
    public GameObject content;
    private Vector2 contentSize;
    private float sj_item_height;

    List<GameObject> itemList = new List<GameObject>();

    // Use this for initialization
    void Start () {
        // The blocker image stays hidden until StartGameAction begins a payment.
        staticImg.SetActive(false);
        // First-visit flag: show the rules once, then mark them seen so later visits skip this.
        if (PlayerPrefsMgr.SjFirst == 0)
        {
            Rule();
            PlayerPrefsMgr.SjFirst = 1;
        }

        rule.onClick.AddListener(Rule);

	}

    void OnEnable() {

        Utils.ShowLoading();
        StartCoroutine(NetWorkUtils.GetBonusPool(new NetWorkUtils.NetworkCompletion(delegate (string response) {
            bonusPoolModel = JSON.Parse<BonusPool>(response);
            Init();
        })));
        

        // This subscribes on every enable, and OnDisable unsubscribes, so repeated opens do not stack
        // handlers on the static event.
        BuyCrystalPanel.DidPruchaseCrystalToReloadUI += DidPruchaseCrystal;

        // Balances are read from the cached user when the panel is enabled. Later crystal
        // purchases update only the crystal text, through DidPruchaseCrystal.
        candyNumText.text = "" + ConfigManager.user.balance;
        crystalNumText.text = "" + ConfigManager.user.gold_balance;
    }

    void OnDisable() {
        BuyCrystalPanel.DidPruchaseCrystalToReloadUI -= DidPruchaseCrystal;
    }

    void Rule() {
        print("-------------------rule");
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        // The mask is laid over this panel. The rule panel is then parented to the object named
        // SJReadyPanel, scaled to one and centred.
        Utils.AppearBlackMaskPanel(transform);
        GameObject rule = (GameObject)Instantiate(Resources.Load("Perfabs/UIPerfabs/SJRulePanel")) as GameObject;
        rule.transform.parent = GameObject.Find("SJReadyPanel").transform;
        rule.transform.localScale = Vector3.one;
        rule.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0,0);
    }

    void Init() {
        Utils.CloseLoading();
        // When the response has no pool for a day, that field keeps its previous value, such as
        // one from the inspector or from an earlier fetch.
        if (bonusPoolModel.bonusPool_today != null)
        {
            bounsPoolToday = (OneDayBonusPool)bonusPoolModel.bonusPool_today;
        }
        if (bonusPoolModel.bonusPool_yesterday != null)
        {
            bounsPoolYestoday = (OneDayBonusPool)bonusPoolModel.bonusPool_yesterday;
        }
        todayBonusPool.text = bounsPoolToday.bonus + "";
        // Yesterday's winner view appears only for a positive max_uid. The winner is fetched by
        // id, and a null user shows an empty name with the Mushroom avatar.
        if (bounsPoolYestoday.max_uid > 0)
        {
            yesterView.SetActive(true);
            UserModel user = NetWorkUtils.GetUser(bounsPoolYestoday.max_uid);
            if (user.userr != null)
            {
                nickName.text = user.userr.nickname;
                if (user.userr.avatar == null || user.userr.avatar.Equals(string.Empty))
                {
                    avatar.sprite = Resources.Load<Sprite>("Perfabs/MiniMap/Avatar/Mushroom");
                }
                else
                {
                    avatar.sprite = Resources.Load<Sprite>("Perfabs/MiniMap/Avatar/" + user.userr.avatar);
                }

            }
            else
            {
                nickName.text = "";
                avatar.sprite = Resources.Load<Sprite>("Perfabs/MiniMap/Avatar/Mushroom");
            }
            
            candyAwardNum.text = bounsPoolYestoday.max_bonus + "";
        }
        else{
            yesterView.SetActive(false);
        }


        gamePrice.text = "需支付 " + ConfigManager.timingPrice + "糖果";

        StartCoroutine(NetWorkUtils.GetRank("normal_week_score_max", 0, 10, new NetWorkUtils.NetworkCompletion(delegate (string response){
            print("--------------------response:" + response);
            InitScrollAndContent(JsonToObject.RankToObject(response));
        })));
    }

    private void InitScrollAndContent(RankUser rankUsers) {

        // Previous rows are destroyed before the list is rebuilt, so enabling the panel again does
        // not duplicate them.
        for (int i = 0; i < content.transform.childCount; i++)
        {
            Destroy(itemList[i]);
        }
        itemList.Clear();

        contentSize = content.GetComponent<RectTransform>().sizeDelta;
        sj_item_height = content.GetComponent<GridLayoutGroup>().cellSize.y;
        // Resetting the anchored position scrolls the list back to its top.
        content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        GameObject OneItemPrefab = Resources.Load<GameObject>("Perfabs/UIPerfabs/TimingRankItem");

        for (int i = 0; i < rankUsers.userCount.Count; i++)
        {
            GameObject OneItem = (GameObject)Instantiate(OneItemPrefab, content.transform) as GameObject;
            itemList.Add(OneItem);
            OneItem.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -OneItem.GetComponent<RectTransform>().rect.height * (i + 1), 0);
            OneItem.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            OneItem.name = "Item" + (i + 1);
            OneItem.transform.FindChild("Rank").FindChild("RankNum").gameObject.SetActive(false);
            // Ranks 1 to 3 use the medal sprites with the number hidden. Rank 4 onward uses a
            // plain badge and shows the rank number i + 1.
            if (i == 0)
            {
                OneItem.transform.FindChild("Rank").GetComponent<Image>().sprite = Resources.Load<Sprite>("rankUI/1");
            }
            else if (i == 1)
            {
                OneItem.transform.FindChild("Rank").GetComponent<Image>().sprite = Resources.Load<Sprite>("rankUI/2");
            }
            else if (i == 2)
            {
                OneItem.transform.FindChild("Rank").GetComponent<Image>().sprite = Resources.Load<Sprite>("rankUI/3");
            }
            else
            {
                OneItem.transform.FindChild("Rank").GetComponent<Image>().sprite = Resources.Load<Sprite>("startUI/xiaoyuanpian_green");
                OneItem.transform.FindChild("Rank").FindChild("RankNum").gameObject.SetActive(true);
                OneItem.transform.FindChild("Rank").FindChild("RankNum").GetComponent<Text>().text = "" + (i + 1);
            }
        }

        // The content grows to fit all rows but never shrinks below its current size. With
        // 100-unit cells, 10 users need 1000, so a content 1200 high stays at 1200 while one 800
        // high becomes 1000.
        if (contentSize.y <= rankUsers.userCount.Count * sj_item_height)
        {
            content.GetComponent<RectTransform>().sizeDelta = new Vector2(contentSize.x, rankUsers.userCount.Count * sj_item_height);
        }
        else
        {
            content.GetComponent<RectTransform>().sizeDelta = contentSize;
        }

    }

    public void CloseButtonAction()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        this.transform.gameObject.SetActive(false);
        gameObject.SetActive(false);
        // The mask removed here is the one under this panel's own transform, where Rule places it.
        Utils.DisappearBlackMaskPanel(this.transform);
    }

    public void StartGameAction() {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        

        // The server's Pay result is still the final word.
        if (ConfigManager.user.balance < ConfigManager.timingPrice)
        {
            Utils.ShowDialogCommon("余额不足！", GameObject.Find("MainCanvas"));
            return;
        }

        // The blocker covers the payment and the queue wait. It is hidden again on a failed
        // payment or when the queue key arrives.
        staticImg.SetActive(true);
        
        StartCoroutine(NetWorkUtils.Pay(new NetWorkUtils.NetworkCompletion(delegate (string response) {
            JsonData responseData = JsonMapper.ToObject(response);
            int respCode = (int)responseData["code"];
            if (respCode == 200)
            {
                // After a successful payment, the user is fetched again, and the index panel
                // status, game mode and online flag are set before the room is created.
                ConfigManager.user = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;
                NewIndexManager.indexPanelTranformStatus = 2;
                ConfigManager.gameMode = GameMode.TA;
                ConfigManager.isOnline = true;

                GameObject roomObj = (GameObject)Instantiate(Resources.Load<GameObject>("Perfabs/Room"), GameObject.Find("MainCanvas").transform) as GameObject;
                RoomController roomController = roomObj.GetComponent<RoomController>();

                // OnBegin starts single queueing. Receiving a queue key hides the blocker and
                // loads GameScene through the common scene loader.
                roomController.OnBegin = () =>
                {
                    roomController.SingleQueueBegin();
                };

                roomController.OnRecvQueueKey = queueKey =>
                {
                    staticImg.SetActive(false);
                    App.UIComponents.CommonUI.CommonUIMgr.Instance.SceneLoading("GameScene");
                };
            }
            else
            {
                staticImg.SetActive(false);
                string msg = (string)responseData["msg"];
                // A failed payment shows the server's msg in a dialog under this panel instead of
                // MainCanvas.
                Utils.ShowDialogCommon(msg, transform.gameObject);
            }

            

        })));

        
    }

    /// <summary>
    /// Handles the BuyCrystalPanel event while the panel is enabled and rewrites only the crystal
    /// count from the cached user.
    /// </summary>
    private void DidPruchaseCrystal()
    {
        crystalNumText.text = "" + ConfigManager.user.gold_balance;
    }

}

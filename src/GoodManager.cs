/*
 * Shows a shop of shard goods fetched from the server and lets the player pay to refresh the
 * offer. Enabling the panel turns off the background's finger gestures, destroys the old items and
 * requests the goods. The response is kept in goods and commodities, the countdown is written, and
 * GoodsDisplay builds the items. CreatNewGood reads goods.purchasedIds, so it works only after a
 * response has been stored. Closing deactivates the panel, which gives the gestures back, and
 * destroys the items again.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;

public class GoodManager : MonoBehaviour {

    [SerializeField]
    GameObject content;
    [SerializeField]
    Button closeBtn;

    private Commodities[] commodities = new Commodities[0];
    private Resourcetypes[] type = new Resourcetypes[0];
    UnityEngine.Object goodItem;
    List<GameObject> goodsList = new List<GameObject>();

    ShopGoods goods;

    public Text tvLeftTime;
    public Button btnRefresh;

    private List<GameObject> itemList = new List<GameObject>();

    public Text refreshText;

    void Awake(){
        // The prefab is loaded in Awake, which Unity runs before OnEnable, so it is ready before
        // the request's callback reaches CreatNewGood.
        goodItem = Resources.Load("Perfabs/UIPerfabs/GoodItem");
    }

	// Use this for initialization
	void Start () {
        closeBtn.onClick.AddListener(CloseShop);

        type = ConfigManager.resourcetypes;

        refreshText.text = "" + ConfigManager.refreshTimeShopDiamondPrice;
	}
	
    void OnDisable() {
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().AddGesture();
    }

    void OnEnable(){
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().RemoveGesture();
        GetGoods();
    }

    public void GetGoods(){
        // Old items are destroyed first so that a repeated fetch, such as the one after
        // RefreshGoods, does not add a second set.
        ClearContent();

        StartCoroutine(NetWorkUtils.GetShopGoods(new NetWorkUtils.NetworkCompletion(delegate(string response)
        {
            goods = JSON.Parse<ShopGoods>(response);
            if(goods.code == 200){
                commodities = goods.commodities;
                SecondToHour(goods.expireTimeLeft);
                GoodsDisplay();
            }
        })));
    }

    /// <summary>
    /// Splits a count of seconds into hours and minutes for the countdown text; for example, 7530
    /// seconds gives 2 hours, and 7530 / 60 = 125 with 125 % 60 = 5 minutes.
    /// </summary>
    private void SecondToHour(int second) {
        int hour = second / 3600;
        int tp = second / 60 % 60;
        second = second % 60;

        tvLeftTime.text = hour + "小时" + tp + "分后自动刷新商品和购买";
    }

    public void RefreshGoods() {
        StartCoroutine(NetWorkUtils.RefreshGoods(new NetWorkUtils.NetworkCompletion(delegate(string response)
        {
            JsonData data = JsonMapper.ToObject(response);
            int code = (int)data["code"];
            if (code == 200)
            {
                Utils.ShowDialogCommon("刷新成功", GameObject.Find("MainCanvas"));

                // The user is fetched again before the index panel redraws, so that panel shows
                // the server's current data.
                ConfigManager.user = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;

                GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().SetUserData();

                GetGoods();
            }
            else
            {
                string msg = (string)data["msg"];
                Utils.ShowDialogCommon(msg, GameObject.Find("MainCanvas"));
            }

        })));


    }

    private void GoodsDisplay(){

        // Only commodities of type shard_wormtype become items. Each shard is matched by comparing
        // its first attachment's name with the strid of each resource type.
        for (int i = 0; i < commodities.Length; i++)
        {
            if (commodities[i].type.Equals("shard_wormtype"))
            {
                string name = commodities[i].attachments[0].name;
                Resourcetypes shard = new Resourcetypes();
                foreach (Resourcetypes o in type)
                {
                    if (o.strid == name)
                    {
                        shard = o;
                        break;
                    }
                }

                // An entry with no matching strid keeps the freshly created Resourcetypes, and an
                // item is made only when the chosen entry has a non-empty name_zh.
                if (!string.IsNullOrEmpty(shard.name_zh))
                {
                    CreatNewGood(commodities[i].id, shard.name_en, "gold_price", commodities[i].pay_attachments[0].number, commodities[i], shard);
                }

            }

        }

        Vector2 contentVec = content.GetComponent<RectTransform>().sizeDelta;


        // The height is rows of four at 275 each: 9 goods give (8 / 4 + 1) * 275 = 825. With no
        // goods, -1 / 4 truncates to 0, so one row of 275 remains.
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(contentVec.x, ((goodsList.Count-1)/4+1)*275);

    }

    /// <summary>
    /// The shard's name_en picks the sprite under backpack/, and priceTpye picks the currency icon:
    /// price gives the energy ball and gold_price gives the crystal.
    /// </summary>
    private void CreatNewGood(int id, string spriteName, string priceTpye, int price, Commodities selfCom, Resourcetypes self){
        GameObject good = (GameObject)Instantiate(goodItem, content.transform);

        good.GetComponent<ShardMessage>().shard = self;
        good.GetComponent<ShardMessage>().shardCom = selfCom;

        good.transform.localScale = Vector3.one;

        goodsList.Add(good);

        if (priceTpye.Equals("price"))
        {
            good.transform.Find("candyImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("HomeUI/energyBall");
        }
        else if (priceTpye.Equals("gold_price"))
        {
            good.transform.Find("candyImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("HomeUI/crystal");
        }

        good.transform.Find("goodImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("backpack/" + spriteName);
        good.transform.Find("candyText").GetComponent<Text>().text = price.ToString();

        // An item whose id appears in purchasedIds gets its button disabled and its child Image
        // overlay shown.
        for (int j = 0; j < goods.purchasedIds.Length; j++){
            if(id == goods.purchasedIds[j]){
                good.GetComponent<Button>().enabled = false;
                good.transform.Find("Image").gameObject.SetActive(true);
            }
        }
    }

    void CloseShop(){
        // Deactivating first runs OnDisable, which returns the background gestures, before the
        // mask is removed and the items are destroyed.
        gameObject.SetActive(false);
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        Utils.DisappearBlackMaskPanel(this.transform.parent);
        ClearContent();
    }


    public void ClearContent() {
        print("-------------goods:" + goodsList.Count + "--------" + content.transform.childCount);

        for (int i = 0; i < content.transform.childCount; i++)
        {
            Destroy(goodsList[i]);
        }

        goodsList.Clear();
    }

}

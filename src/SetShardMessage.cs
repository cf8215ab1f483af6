/*
 * Shows a purchase dialog for one shard. SetMessage fills the title, description, icon and price
 * from a resource type and its commodity, and keeps the commodity id and price for later. The buy
 * button sends a purchase request for that id. On a 200 code it refreshes the user and the index
 * and goods panels. The dialog destroys itself after closing, success or failure.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class SetShardMessage: MonoBehaviour
{

    int goodId;
    [SerializeField]
    Button closeBtn;
    [SerializeField]
    Button buyBtn;
    [SerializeField]
    Image iconImage;
    [SerializeField]
    Text titleText;
    [SerializeField]
    Text introduceText;
    [SerializeField]
    Text num;
    int price;
    void Start()
    {
        closeBtn.onClick.AddListener(Close);
        buyBtn.onClick.AddListener(Buy);
    }
    void Close()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        Destroy(gameObject);
    }
    public void SetMessage(Resourcetypes shard,Commodities shardCom)
    {
        introduceText.text = shard.introduction_zh;
        titleText.text = shard.name_zh;
        iconImage.sprite = Resources.Load<Sprite>("backpack/" + shard.name_en);
        // Only the first payment attachment is read, both here and for price below, so an empty
        // list throws.
        num.text = shardCom.pay_attachments[0].number.ToString();
        goodId = shardCom.id;
        price = shardCom.pay_attachments[0].number;

    }
    void Buy()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        Utils.ShowLoading();
        // The loading overlay stays up until this callback runs and closes it.
        StartCoroutine(NetWorkUtils.BuyShard(goodId, response =>
        {
            Utils.CloseLoading();
            JsonData json = JsonMapper.ToObject(response);
            int code = (int)json["code"];
            if (code == 200)
            {
                if (ConfigManager.currentEnvriment.Equals("production"))
                {
                    // Analytics are reported only in the production environment.
                    Umeng.GA.Buy(goodId + ":buy_suipian", 1, price);
                }
                App.Audio.CommonAudioMgr.Instance.PlayBuy();
                Utils.ShowDialogCommon(Localization.Instance.BuySuccess, GameObject.Find("MainCanvas"), null);
                // The user is fetched again before SetUserData and GetGoods run, so those panels
                // refresh after the purchase.
                ConfigManager.user = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;
                if (GameObject.Find("IndexPanel") != null)
                {
                    GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().SetUserData();
                }
                GameObject.Find("GoodsPanel").GetComponent<GoodManager>().GetGoods();

                Destroy(gameObject);
            }
            else
            {
                Utils.ShowDialogCommon(Localization.Instance.BuyFail, GameObject.Find("MainCanvas"), null);
                Destroy(gameObject);
            }
        }));
    }
}

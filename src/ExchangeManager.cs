/*
 * Runs a diamond-to-candy exchange panel. UpdateMessage reads how many exchanges the user has made
 * today, picks the matching commodity, and shows either its price or the "none" text. It also
 * stores that commodity's id in goodId, so it must run before the exchange button is clicked. A
 * click sends a purchase request for goodId, refreshes the user and the open index or shop panel
 * on success, and destroys the panel on every reply.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ExchangeManager : MonoBehaviour {

    [SerializeField]
    private Text Notext;

    [SerializeField]
    private Button closeBtn;

    [SerializeField]
    private Button exchangeBtn;

    [SerializeField]
    private Text userNumText;

    [SerializeField]
    private Text exchangeText;

    int goodId;
   
	// Use this for initialization
	void Start () {
        closeBtn.onClick.AddListener(CloseOnclick);
        exchangeBtn.onClick.AddListener(ExchangOnclick);
    }

    void CloseOnclick() {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        Destroy(gameObject);
    }

    public void UpdateMessage() {
        int num = ConfigManager.user.innerUser.day_diamondtocandy_count;
        // The daily limit is ten, so three exchanges already made shows seven left.
        int Num = 10 - num;
        userNumText.text = "今日可用 " + Num.ToString() + "次";

        for (int i = 0; i < ConfigManager.commodities.Length; i++) {
            // Each commodity's param is a count of exchanges already made, so the price tier
            // follows today's count; the first match wins and ends the method.
            if (num == ConfigManager.commodities[i].param && ConfigManager.commodities[i].type.Equals("diamond_to_candy"))
            {
                Notext.gameObject.SetActive(false);
                exchangeBtn.gameObject.SetActive(true);
                exchangeText.text = " " + ConfigManager.commodities[i].pay_attachments[0].number + " =" +
                "        " + ConfigManager.commodities[i].attachments[0].number;
                goodId = ConfigManager.commodities[i].id;
                return;
            }
        }
        // Reached when no tier matches the current count, for example once the limit is used up,
        // so the button is hidden.
        Notext.gameObject.SetActive(true);
        exchangeBtn.gameObject.SetActive(false);
    }

    void ExchangOnclick() {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        Utils.ShowLoading();
        StartCoroutine(NetWorkUtils.BuyShard(goodId, (response) =>
        {
            Utils.CloseLoading();
            JsonData jd = JsonMapper.ToObject(response);            
            // A code of 200 means the purchase succeeded.
            int code = (int)jd["code"];
            if (200 == code)
            {
                Utils.ShowDialogCommon(Localization.Instance.ExchangeSuccess, GameObject.Find("MainCanvas"), null);
                // The user is reloaded so the new balances and exchange count are shown.
                ConfigManager.user = NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;
                // Only one of the two panels is refreshed: the index panel if it exists, otherwise
                // the shop panel.
                if (GameObject.Find("IndexPanel") != null)
                {
                    GameObject.Find("IndexPanel").GetComponent<NewIndexManager>().SetUserData();
                }
                else
                {
                    GameObject.Find("ShopPanel").GetComponent<ShopPanel>().UpdateCrystalCandy();
                }
                Destroy(gameObject);
            }
            else
            {
                Utils.ShowDialogCommon(Localization.Instance.ExchangeFail, GameObject.Find("MainCanvas"), null);
                Destroy(gameObject);
            }
        }));
    }
}

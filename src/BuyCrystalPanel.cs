/*
 * Runs the crystal purchase panel. Awake builds one scroll item per ConfigManager.inAppPurchases
 * entry and sets the panel as NetWorkUtils' network delegate. The iOS callbacks then carry a
 * purchase through: CompleleTransaction stores the receipt and starts server validation.
 * ValidReceiptCompletion then shows the result, refreshes the user and raises
 * DidPruchaseCrystalToReloadUI. Gestures on the index background are off while the panel is
 * enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class BuyCrystalPanel : MonoBehaviour, NetWorkUtils.NetworkCompletionDelegate
{
	public static bool isFirstLoad = true;

	public ScrollRect scroll;

	private struct ValidReceiptInfo
	{
		public string transactionIdentifier;
		public string receipt;
		public string serverTransactionID;
		public string price;
		public string productIdentifier;
	}

	private struct FailedTransactionInfo
	{
		public bool isCancel;
		public string errorMessage;
	}

	public static event System.Action DidPruchaseCrystalToReloadUI;

	private System.Collections.Generic.List<GameObject> scrollItemList;
	private float btnx;
	private float btnx_pos;
	private float scrollx;
	private float btny;
	private float end_btnx;
	private float end_scroll_x;
	private Dictionary<string, ValidReceiptInfo> completeTransactionList;
    private int index = 1;

    private void Awake()
    {
		scrollItemList = new System.Collections.Generic.List<GameObject>();
		completeTransactionList = new Dictionary<string, ValidReceiptInfo>();

		InitContentAndItem();

        // Assigning the static delegate replaces any earlier one, so network callbacks now reach
        // this panel.
        NetWorkUtils.networkDelegate = this;

		// Awake runs once, so these hold the Return button and scroll positions from the first
		// activation.
		btnx = transform.FindChild("Return").position.x;
		scrollx = scroll.transform.position.x;
		btnx_pos = transform.FindChild("Return").GetComponent<RectTransform>().anchoredPosition.x;
		btny = transform.FindChild("Return").position.y;

    }

	void OnEnable()
	{ 
        // Removes the background's gestures while the panel is shown. OnDisable adds them back, so
        // the two must stay paired.
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().RemoveGesture();
	}

	void OnDisable()
	{
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().AddGesture();
	}

	private void InitContentAndItem()
	{
		// With no products configured, the content is left empty.
		if(ConfigManager.inAppPurchases == null || ConfigManager.inAppPurchases.Length <= 0)
			return;

		int  number = ConfigManager.inAppPurchases.Length;
		// Items are 420 wide and overlap by 30, so the content width is 420n - 30(n-1); three
		// products give 1200.
		scroll.content.sizeDelta = new Vector2(number * 420 - 30 * (number - 1), scroll.content.sizeDelta.y);

        for (int i = 0; i < number; ++i)
        {
			GameObject goo = Instantiate(Resources.Load("Perfabs/UIPerfabs/BuyCrystalItem")) as GameObject;
            goo.name = (i + 1).ToString();
			goo.transform.SetParent(scroll.content.transform);
			goo.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

			goo.GetComponent<RectTransform>().sizeDelta = new Vector2(420, 500);
			// The content is centred, so items start half an item in from the left edge and step
			// 390. With three products the x positions are -390, 0 and 390.
			goo.GetComponent<RectTransform>().anchoredPosition = new Vector2(-(scroll.content.sizeDelta.x / 2) + 210 + 420 * i + -30 * i, 0);

			AsyncWebImage.Instance.SetAsyncImage (ConfigManager.inAppPurchases[i].image_url,goo.transform.FindChild("Image").GetComponent<Image>());
			goo.transform.FindChild ("Text").GetComponent<Text> ().text = "¥" + ConfigManager.inAppPurchases [i].price;
			// Only the first attachment's number is shown.
			goo.transform.FindChild ("Crystal").FindChild("Number").GetComponent<Text> ().text = ConfigManager.inAppPurchases [i].attachments[0].number + " 钻石";

			BuyCrystalButton buy = goo.transform.FindChild("Button").GetComponent<BuyCrystalButton>();
			buy.product = ConfigManager.inAppPurchases [i];
			buy.productIdentifier = ConfigManager.inAppPurchases[i].ios_identifier;

			scrollItemList.Add(goo);
        }

	}




	public void ClosePanelAction()
	{
        App.Audio.CommonAudioMgr.Instance.PlayButton();
		gameObject.SetActive (false);
		Utils.DisappearBlackMaskPanel(GameObject.Find("MainCanvas").transform);
	}

	public IEnumerator CloseAnimation()
	{
		Hashtable args = new Hashtable();
		args.Add("easeType", iTween.EaseType.easeInOutExpo);
		args.Add("time", 1f);
		args.Add("loopType", "none");
		// Offsets are given for a 1334-wide layout and scaled to the screen width. The scroll
		// slides right by one such screen width.
		args.Add("x", scroll.transform.position.x + 1334 * (Screen.width / 1334f));
		iTween.MoveTo(scroll.gameObject, args);

		Hashtable returnPosition = new Hashtable();
		returnPosition.Add("easeType", iTween.EaseType.easeInOutExpo);
		returnPosition.Add("time", 0.6f);
		returnPosition.Add("loopType", "none");
		// The Return button moves left by its own width. When that move finishes, iTween calls
		// ClosePanelCompletion on this object.
		returnPosition.Add("x", transform.FindChild("Return").position.x - transform.FindChild("Return").GetComponent<RectTransform>().sizeDelta.x * (Screen.width / 1334f));
		returnPosition.Add("oncomplete", "ClosePanelCompletion");
		returnPosition.Add("oncompletetarget", gameObject);
		iTween.MoveTo(transform.FindChild("Return").gameObject, returnPosition);

		// Waits as long as the scroll move before hiding the panel.
		yield return new WaitForSeconds(1f);
		Utils.DisappearBlackMaskPanel(transform.parent);
		gameObject.SetActive (false);
	}

	public void ClosePanelCompletion()
	{
		Utils.DisappearBlackMaskPanel(GameObject.Find("MainCanvas").transform);
		transform.parent.Find("BuyCrystalPanel(Clone)").gameObject.SetActive(false);
	}

	#region - iOS 支付回调
	public void PurchasingTransaction()
	{
	}

	public void CompleleTransaction(string validReceipt)
	{
		Helps.Print("----------------------iospay-交易完成");
		ValidReceiptInfo info = JSON.Parse<ValidReceiptInfo>(validReceipt);
		// Entries are keyed by server transaction id; Dictionary.Add throws if the same id arrives
		// twice.
		completeTransactionList.Add(info.serverTransactionID, info);
		StartCoroutine(NetWorkUtils.iOSTransactionCallback(info.serverTransactionID, info.receipt));
	}

	public void FailedTransaction(string userinfo)
	{
		Helps.Print("----------------------iospay-交易失败");
        transform.FindChild("Alert").gameObject.SetActive(false);
		FailedTransactionInfo info = JSON.Parse<FailedTransactionInfo>(userinfo);
		// A cancelled purchase only hides the alert; any other failure shows its error message.
		if (info.isCancel)
		{
		}
		else
		{
			Utils.ShowDialogCommon(info.errorMessage + ", 请重试", GameObject.Find("MainCanvas"),null);
		}
	}

	public void ValidReceiptCompletion(LitJson.JsonData response, string serverTransactionID)
	{
        Helps.Print("----------------------iospay-交易成功 开始验证");
        transform.FindChild("Alert").gameObject.SetActive(false);
		// Code 200 shows the success dialog, 1011 shows IosOrderDontPass and any other code shows
		// IosBuyHaveWrong.
		int code = (int)response["code"];
		if (code == 200)
		{
            Utils.ShowDialogCommon(Localization.Instance.BuySuccess
                , GameObject.Find("MainCanvas"), null);

			ValidReceiptInfo v;
			completeTransactionList.TryGetValue(serverTransactionID, out v);
			// Replaces ConfigManager.user with a copy fetched by uid before listeners reload the
			// UI.
			ConfigManager.user = NetWorkUtils.GetUser (ConfigManager.user.uid).userr;
			if (DidPruchaseCrystalToReloadUI != null)
			{
				DidPruchaseCrystalToReloadUI ();
				// The payment is reported only when a listener is subscribed. It uses the product
				// at BuyCrystalButton.position, which is 1-based.
				Umeng.GA.Pay (ConfigManager.inAppPurchases [BuyCrystalButton.position - 1].price, Umeng.GA.PaySource.Paypal, ConfigManager.inAppPurchases [BuyCrystalButton.position - 1].attachments [0].number);
			}
		}
        else if (code == 1011)
        {
            Utils.ShowDialogCommon(Localization.Instance.IosOrderDontPass
                , GameObject.Find("MainCanvas"), null);
        }
		else
		{
			Utils.ShowDialogCommon(Localization.Instance.IosBuyHaveWrong
                , GameObject.Find("MainCanvas"), null);
		}
	}
    #endregion

	#region - 道具喂虫子回调
	/// <summary>
	/// These delegate handlers are empty, so the panel ignores these events.
	/// </summary>
	public void FeedTheWormCompletion(string data, int id)
	{
	}

	public void BuyWormCompletion(LitJson.JsonData data, int wormTypeID)
	{
	}
	#endregion
}

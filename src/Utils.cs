/*
 * Builds the game's modal UI: dialogs, a payment chooser, loading overlays, a black mask and
 * hint-finger animations. Each helper loads a prefab from Resources, instantiates it under a given
 * parent, resets its position and scale, then wires its buttons. Most dismiss handlers go through
 * CommonDialogClickEvent, which plays the click sound, destroys the dialog and then runs the
 * caller's callback. Several clones are later found again by their "(Clone)" names, so the prefab
 * names and the names set before instantiating must stay in step with those lookups. ShowPayDialog
 * and ShowTaskDialog are instance methods because they need StartCoroutine and Invoke on a live
 * Utils component.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;
using App.Audio;
public class Utils : MonoBehaviour {
    /// <summary>
    /// 带确认键的弹框
    /// </summary>
    public static GameObject dialog;
	/// <summary>
	/// Set only inside button handlers, to the clone found by name just before it is destroyed; the
	/// local variables named ob in the methods below hide this field.
	/// </summary>
	public static GameObject ob;
	public static GameObject confirm_dialog;
	public static GameObject confirm_ob;
	/// <summary>
	/// Holds the loaded pay prefab; ShowPayDialog renames it "pay" so its clone is named
	/// "pay(Clone)".
	/// </summary>
	public static GameObject payDialog;
    /// <summary>
    /// 带一个按钮的弹框
    /// </summary>
    /// <param name="title"></param>
    /// <param name="panel"></param>
    public static void ShowOneBtnDialog(string title, GameObject panel,System.Action back)
    {
        // Renaming the loaded prefab changes the asset's name too, so the clone below is named
        // "dialog(Clone)".
        dialog = Resources.Load("Perfabs/DialogPanel") as GameObject;
        dialog.name = "dialog";
        GameObject ob = GameObject.Instantiate(dialog) as GameObject;
        ob.transform.parent = panel.transform;
		ob.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
        // Sized to the full screen in pixels, so the panel covers the whole parent area it is
        // placed in.
        ob.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        ob.transform.localScale = new Vector3(1.0f, 1.0f);
       Button btn = ob.gameObject.transform.FindChild("Button").GetComponent<Button>();

		btn.onClick.AddListener (() => {			
			CommonDialogClickEvent(ob,back);
		});

		Text text = ob.gameObject.transform.FindChild("Text").GetComponent<Text>();
		text.text = title;

        // The close button is hidden, so the single button is the only way out and the callback
        // always runs when the dialog closes.
        ob.transform.FindChild("btn_close").gameObject.SetActive(false);
    }
	public static void ShowNetError()
	{
		// Attaches to the first Canvas found; confirming reloads the "Loading" scene
		// asynchronously, and closing with the X does not reload it.
		ShowDialogCommon(Localization.Instance.NetBreak, GameObject.FindObjectOfType<Canvas>().gameObject,()=>{
			SceneManager.LoadSceneAsync("Loading");
		});

	}
    /// <summary>
    /// 带确定键的弹框
    /// </summary>
    /// <param name="title"></param>
    /// <param name="panel"></param>
	public static void ShowDialogCommon(string title, GameObject parentPanel,System.Action callback = null)
    {
        GameObject dialog = Resources.Load("Perfabs/DialogPanel") as GameObject;
        GameObject ob = GameObject.Instantiate(dialog) as GameObject;
        ob.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        // Position is set before parenting, so the reparent keeps this world point; the next step
        // then restores the prefab's local position relative to the new parent.
        ob.transform.position = new Vector2(0, 0);
        ob.transform.parent = parentPanel.transform;
        ob.transform.localScale = new Vector3(1.0f, 1.0f);

        // 位置修正
        ob.GetComponent<RectTransform>().localPosition = dialog.GetComponent<RectTransform>().localPosition;
        Button buttonOK = ob.gameObject.transform.FindChild("Button").GetComponent<Button>();

		buttonOK.onClick.AddListener (() => {			
			var audioMgr = CommonAudioMgr.Instance;
			// Only OK checks for a missing audio manager; the close handler below calls it
			// directly.
			if (audioMgr != null)
			{
				audioMgr.PlayButton();
			}
			GameObject.Destroy(ob);
			if (callback != null)
			{
				// Destroy takes effect at the end of the frame, so the callback still runs while
				// the dialog exists.
				callback();
			}
		});

		var btnClose = ob.transform.FindChild ("btn_close").GetComponent<Button> ();

		btnClose.onClick.AddListener (() => {			
			// Closing with the X only destroys the dialog and never calls the callback.
			CommonAudioMgr.Instance.PlayButton();
			GameObject.Destroy(ob);
		});

        Text text = ob.gameObject.transform.FindChild("Text").GetComponent<Text>();
        text.text = title;

    }
    /// <summary>
    /// 显示带两个按钮的弹框 取消，确定键
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="parentPanel">父容器</param>
    /// <param name="leftText">针对取消键显示的文本</param>
    /// <param name="rightText">针对确定键显示的文本</param>
    /// <param name="cancle">取消回调</param>
    /// <param name="confirm">确定回调</param>
	public static void CancleDialog(string title, GameObject parentPanel, string leftText, string rightText, System.Action cancle = null, System.Action confirm = null)
	{
		GameObject dialog = Resources.Load("Perfabs/CancleDialog") as GameObject;
		GameObject ob = GameObject.Instantiate(dialog) as GameObject;
		ob.transform.parent = parentPanel.transform;
		ob.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		ob.transform.localScale = new Vector3(1.0f, 1.0f);

		Button confirmBtn = ob.gameObject.transform.FindChild("Confirm").GetComponent<Button>();
		// The button labels come from the caller, e.g. leftText "取消" and rightText "确定" show on
		// the Cancle and Confirm buttons.
		confirmBtn.transform.FindChild ("Text").GetComponent<Text> ().text = rightText;
		confirmBtn.onClick.AddListener (() => {

			CommonDialogClickEvent(ob,confirm);
		});

		var btnClose = ob.transform.FindChild ("btn_close").GetComponent<Button> ();

		// The X closes the dialog without calling either cancle or confirm.
		btnClose.onClick.AddListener (() => {
			CommonAudioMgr.Instance.PlayButton();
			GameObject.Destroy(ob);
		});

		Button cancleBtn = ob.gameObject.transform.FindChild("Cancle").GetComponent<Button>();
		cancleBtn.transform.FindChild ("Text").GetComponent<Text> ().text = leftText;
		cancleBtn.onClick.AddListener (() => {

			CommonDialogClickEvent(ob,cancle);
		});

		Text text = ob.gameObject.transform.FindChild("Text").GetComponent<Text>();
		text.text = title;

	}
	/// <summary>
	/// Shared click path: sound, then destroy, then the optional callback; a null callback just
	/// closes the dialog.
	/// </summary>
	private static void CommonDialogClickEvent(GameObject dialog, System.Action callback)
	{
		CommonAudioMgr.Instance.PlayButton();
		GameObject.Destroy(dialog);
		if (callback != null)
		{
			callback();
		}
	}
    public static void ShowLogoutDialog(string title, GameObject parentPanel, System.Action callback = null)
    {
        GameObject dialog = Resources.Load("Perfabs/LogoutDialog") as GameObject;
        GameObject ob = GameObject.Instantiate(dialog) as GameObject;
        ob.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        ob.transform.parent = parentPanel.transform;
        ob.transform.localScale = new Vector3(1.0f, 1.0f);
		ob.GetComponent<RectTransform> ().localPosition = new Vector2 (0, 0);
        // Moving it to the last sibling draws it above everything else under the parent.
        ob.transform.SetAsLastSibling();
		Button buttonOK = ob.gameObject.transform.FindChild("Button").GetComponent<Button>();

		buttonOK.onClick.AddListener (() => {

			CommonDialogClickEvent(ob,callback);
		});

        Text text = ob.gameObject.transform.FindChild("Text").GetComponent<Text>();
        text.text = title;
        ob.gameObject.transform.FindChild("btn_close").GetComponent<Button>().onClick.AddListener(() => {
            App.Audio.CommonAudioMgr.Instance.PlayButton();
            GameObject.Destroy(ob);
        });

    }
    /// <summary>
    /// Same layout and wiring as ShowLogoutDialog, but built from the ChangeRealName prefab.
    /// </summary>
    public static void ChangeRealName(string title, GameObject parentPanel, System.Action callback = null)
    {
        GameObject dialog = Resources.Load("Perfabs/ChangeRealName") as GameObject;
        GameObject ob = GameObject.Instantiate(dialog) as GameObject;
        ob.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        ob.transform.parent = parentPanel.transform;
        ob.transform.localScale = new Vector3(1.0f, 1.0f);
        ob.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
        ob.transform.SetAsLastSibling();
        Button buttonOK = ob.gameObject.transform.FindChild("Button").GetComponent<Button>();

        buttonOK.onClick.AddListener(() => {

			CommonDialogClickEvent(ob,callback);
        });

        Text text = ob.gameObject.transform.FindChild("Text").GetComponent<Text>();
        text.text = title;
        ob.gameObject.transform.FindChild("btn_close").GetComponent<Button>().onClick.AddListener(() => {
            App.Audio.CommonAudioMgr.Instance.PlayButton();
            GameObject.Destroy(ob);
        });

    }

    public void ShowPayDialog(GameObject panel, string money, string inAppID,int position)
    {
        payDialog = Resources.Load("Perfabs/PayPanel") as GameObject;
        payDialog.name = "pay";
        GameObject ob = GameObject.Instantiate(payDialog) as GameObject;
        // Parented to the panel's parent, not the panel itself, so the pay dialog sits beside the
        // calling panel.
        ob.transform.parent = panel.transform.parent;
        ob.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        ob.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        ob.transform.localScale = new Vector3(1.0f, 1.0f);

        //金额文本修正
        Text moneyText = ob.transform.GetChild(1).GetComponent<Text>();
        // For example money "6" gives "您需要支付6RMB，请选择支付方式"; the label is found by child index 1, so
        // the prefab's child order matters.
        moneyText.text = "您需要支付" + money + "RMB，请选择支付方式";
        Button btnweixinpay = ob.gameObject.transform.FindChild("wechatpay").GetComponent<Button>();
        btnweixinpay.onClick.AddListener(() =>
        {

            // The loading overlay is shown before the request and closed in the response callback;
            // the pay dialog is destroyed right away, found through its "pay(Clone)" name.
            ShowLoading();
			CommonAudioMgr.Instance.PlayButton();
			Utils.ob = GameObject.Find("pay(Clone)");
			GameObject.Destroy(Utils.ob);

			StartCoroutine(NetWorkUtils.CreateWeChatPay(position, response => {
				print("--------------response:" + response);
				// Closed before parsing, as Alipay does, so a reply that is not JSON leaves no
				// loading screen behind.
				CloseLoading ();
				// The reply must be JSON with an integer "code"; on 200 the "pay_info" string from
				// "cashBill" goes to the Android activity, and any other code shows the PayFail
				// dialog on MainCanvas.
				JsonData resultData = JsonMapper.ToObject (response);
				var resultCode = (int)resultData ["code"];
				if (resultCode == 200) {
					var cashData = resultData ["cashBill"];
					string payInfo = (string)cashData ["pay_info"];
					AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
					// The payment string is passed to a static weChatPay method on the current
					// Android activity's class.
					jo.CallStatic ("weChatPay", (object)payInfo);
				} else {
					ShowDialogCommon (Localization.Instance.PayFail, GameObject.Find ("MainCanvas"));
				}
			}));
		});
		Button alipay = ob.gameObject.transform.FindChild("alipay").GetComponent<Button>();
		alipay.onClick.AddListener (() => {
			ShowLoading ();
			CommonAudioMgr.Instance.PlayButton ();
			Utils.ob = GameObject.Find ("pay(Clone)");
			GameObject.Destroy (Utils.ob);

			// Same flow as WeChat, but the order is created through CreateAliOrder and handed to
			// the static AliPay method.
			StartCoroutine(NetWorkUtils.CreateAliOrder(position, response => {
				CloseLoading();
				JsonData resultData = JsonMapper.ToObject (response);
				var resultCode = (int)resultData ["code"];
				if (resultCode == 200) {
					var cashData = resultData ["cashBill"];
					string payInfo = (string)cashData ["pay_info"];
					AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
					jo.CallStatic ("AliPay", (object)payInfo);
				} else {
					ShowDialogCommon (Localization.Instance.PayFail, GameObject.Find ("MainCanvas"));
				}
			}));

		});

        // This path makes no server request and shows no loading overlay: the in-app product ID
        // goes straight to the activity's instance method inAppBuy.
        Button btn = ob.gameObject.transform.FindChild("googlepay").GetComponent<Button>();
        
		btn.onClick.AddListener(() => {
			CommonAudioMgr.Instance.PlayButton();
			Utils.ob = GameObject.Find("pay(Clone)");
			GameObject.Destroy(Utils.ob);
            
			// 调用AndroidPlugin
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("inAppBuy", inAppID);
		});

        // Closing sends no request and calls no payment method.
        Button buttonOK = ob.gameObject.transform.FindChild("close_btn").GetComponent<Button>();
		buttonOK.onClick.AddListener (() => {

			CommonAudioMgr.Instance.PlayButton();
			Utils.ob = GameObject.Find("pay(Clone)");
			GameObject.Destroy(Utils.ob);
		});
    }
    /// <summary>
    /// 显示loading界面
    /// </summary>
	public static void ShowLoading()
	{
		// Each call adds a new overlay under MainCanvas; CloseLoading removes one per call, so
		// calls should be paired.
		GameObject ob = GameObject.Instantiate(Resources.Load("loading/LoadingPanel")as GameObject)as GameObject;
		ob.transform.SetParent (GameObject.Find ("MainCanvas").transform);
		ob.transform.SetAsLastSibling ();
		ob.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 0);
		ob.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1);
	}
    /// <summary>
    /// 关闭Loading界面
    /// </summary>
	public static void CloseLoading()
	{
		// GameObject.Find searches every active object, so this also removes overlays made by
		// ShowParentLoading under any parent.
		if (GameObject.Find ("LoadingPanel(Clone)") != null) {
			GameObject.Destroy (GameObject.Find ("LoadingPanel(Clone)"));
		}
	}
	public static void ShowParentLoading(Transform parent)
	{
		GameObject ob = GameObject.Instantiate(Resources.Load("loading/LoadingPanel")as GameObject)as GameObject;
		ob.transform.SetParent (parent);
		ob.transform.SetAsLastSibling ();
		ob.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 0);
		ob.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1);
	}
	public static void AppearBlackMaskPanel(Transform parent)
	{
		GameObject blackmask = Instantiate(Resources.Load("Perfabs/UIPerfabs/BlackMask")) as GameObject;
		blackmask.transform.parent = parent;
		// The mask gets a fixed 1334 by 750 size, not the screen size used by the dialogs.
		blackmask.GetComponent<RectTransform>().sizeDelta = new Vector2(1334, 750);
		blackmask.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
        blackmask.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        blackmask.SetActive(true);
	}
	public static void DisappearBlackMaskPanel(Transform parent)
	{
		if (parent.FindChild ("BlackMask(Clone)") != null) {
			// Deactivating first hides the mask at once, since Destroy only takes effect at the
			// end of the frame.
			parent.FindChild("BlackMask(Clone)").gameObject.SetActive(false);
			Destroy(parent.FindChild ("BlackMask(Clone)").gameObject);
		}

	}
    /// <summary>
    /// Set by ShowTaskDialog and read by ShowZhang half a second later, so it points at the last
    /// task dialog's DoneTask child.
    /// </summary>
    GameObject achievement;
	public void ShowTaskDialog(string title ,GameObject panel)
	{
		dialog = Resources.Load("Perfabs/UIPerfabs/taskdialog") as GameObject;
		// The rename makes the clone "taskdialog(Clone)", the name the button handler looks up to
		// destroy it.
		dialog.name = "taskdialog";
		GameObject ob = GameObject.Instantiate(dialog) as GameObject;
		ob.transform.parent = panel.transform.parent;
		ob.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
		ob.GetComponent<RectTransform> ().sizeDelta = new Vector2 (Screen.width, Screen.height);
		ob.transform.localScale = new UnityEngine.Vector3 (1f, 1f);
		achievement = ob.transform.Find ("DoneTask").gameObject;
		// Invoke runs ShowZhang by name on this component after 0.5 seconds, so this Utils object
		// must still be active then.
		Invoke ("ShowZhang", 0.5f);
		Button btn = ob.gameObject.transform.FindChild ("Button").GetComponent<Button> ();
		btn.onClick.AddListener (() => {
			CommonAudioMgr.Instance.PlayButton();
			Utils.ob = GameObject.Find("taskdialog(Clone)");
			GameObject.Destroy(Utils.ob);
		});
		Text text = ob.gameObject.transform.FindChild ("Text").GetComponent<Text> ();
		text.text = title;
	}
    public void ShowZhang()
    {
        achievement.SetActive(true);
        // Shows the DoneTask child and scales it to 1.5 over one second.
        iTween.ScaleTo(achievement, new Vector3(1.5f, 1.5f, 1f), 1);
    }

    /// <summary>
    /// 手指缩放
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="v2"></param>
	public static void ShowScaleFinger(Transform parent,Vector2 v2)
	{
		GameObject fingerOb = CreateFinger(parent);
		// The finger's FingerShake component does the animation; v2 is passed through unchanged.
		fingerOb.GetComponent<FingerShake> ().StartScaleFinger (v2);
	}
    /// <summary>
    /// 手指左右移动
    /// </summary>
    /// <param name="parent"></param>
	public static void ShowMoveFinger(Transform parent,float y,float startX,float endX)
	{
		GameObject fingerOb = CreateFinger(parent);
		// Only y is set here; the horizontal motion between startX and endX is left to
		// FingerShake.
		fingerOb.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, y);
		fingerOb.GetComponent<FingerShake> ().StartMoveFinger (startX, endX);
	}
    /// <summary>
    /// 创建手指
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
	public static GameObject CreateFinger(Transform parent)
	{
		GameObject shakeFinger = Resources.Load("Perfabs/Prefabs/FingerShake") as GameObject;
		// Renames the prefab so each clone is named "finger(Clone)", and places it at the parent's
		// anchor with unit scale.
		shakeFinger.name = "finger";
		GameObject fingerOb = GameObject.Instantiate (shakeFinger) as GameObject;
		fingerOb.transform.parent = parent;
		fingerOb.transform.localScale = new Vector3 (1, 1);
		fingerOb.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
		return fingerOb;
	}
}

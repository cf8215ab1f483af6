/*
 * Shares game content through Umeng social sharing and records an analytics event for each share.
 * Instance lazily creates one manager and runs Init, which fills the platform list that both share
 * methods pass to Social.OpenShareWithImagePath. Each share first calls a "share" method on the
 * current Android activity, passing two numbers and the player uid as a code. It then opens the
 * share panel with an image under persistentDataPath/QRCode, and sharecallback logs the outcome.
 * UMPushAlias only holds string constants that name social platforms.
 */
using UnityEngine;

public class UMShareManager : MonoBehaviour
{
	private Platform[] platforms;

	private static Social.ShareDelegate pd;

	private static UMShareManager _instance = null;

	[System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void sendScoreAndKillsText(string score, string rank, string code);

    /// <summary>
    /// Status code 200 alone counts as success; any other code is logged together with its error
    /// message.
    /// </summary>
    Social.ShareDelegate sharecallback = (Platform platform, int stCode, string errorMsg) =>
    {
        if (stCode == 200)
        {
            Debug.Log("分享成功");
        }
        else
        {
            Debug.Log("分享失败, errorMessage : " + errorMsg + "code:" + stCode);
        }
    };

    /// <summary>
    /// 单例
    /// </summary>
    /// <returns>The instance.</returns>
    public static UMShareManager GetInstance()
    {
        return Instance;
    }
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static UMShareManager Instance
	{
		get
		{
			// The manager is built on first access. Init has to run here because platforms stays
			// null until then, and both share methods read it.
			if (_instance == null)
			{
				_instance = new UMShareManager();
				_instance.Init ();
			}
			return _instance;
		}
	}
    /// <summary>
    /// 初始化
    /// </summary>
    public bool Init()
    {
		// Five targets are offered in the share panel, in this order.
		this.platforms = new Platform[]{ Platform.QQ, Platform.QZONE, Platform.SINA, Platform.WEIXIN, Platform.WEIXIN_CIRCLE };

        return true;
    }
    public void OpenSharePanelWithContent(string title, string content)
    {
		// Appending string.Empty turns the uid into the string code sent to the activity.
		string code = PlayerPrefsMgr.Uid + string.Empty;

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// The home-screen share has no numbers, so both slots are empty strings.
		jo.Call("share", string.Empty, string.Empty, code);

        // This share uses indexShare.png with 0, where GameOverShared uses shareImage.png with 1.
        Social.OpenShareWithImagePath(this.platforms, content, Application.persistentDataPath + "/QRCode/indexShare.png", title, null, 0, sharecallback);
        Umeng.Analytics.Event ("share_index");
    }

    public void GameOverShared(string title, string content, string num1, string num2)
    {
		string code = PlayerPrefsMgr.Uid + string.Empty;

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("share", num1, num2, code);
			
		Social.OpenShareWithImagePath(this.platforms, content, Application.persistentDataPath + "/QRCode/shareImage.png", title, null, 1, sharecallback);



		// The event depends on which number is "-1", and num2 is checked first. For example, num1
		// "120" with num2 "-1" gives share_timing, and so does "-1"/"-1". Only num1 "-1" gives
		// share_moba, and any other pair gives share_wujin.
		if (num2.Equals ("-1")) {
			Umeng.Analytics.Event ("share_timing");

		} else if (num1.Equals ("-1")) {
			Umeng.Analytics.Event ("share_moba");
		} else {
			Umeng.Analytics.Event ("share_wujin");
		}

    }
}

public class UMPushAlias
{
	//新浪微博
	public const string Sina = "SINA_WEIBO";

	//腾讯微博
	public const string Tencent = "TENCENT_WEIBO";

	//QQ
	public const string QQ = "QQ";

	//微信
	public const string WeiXin = "WEIXIN";

	//百度
	public const string Baidu = "BAIDU";

	//人人网
	public const string RenRen = "RENREN";

	//开心网
	public const string Kaixin = "KAIXIN";

	//豆瓣
	public const string Douban = "DOUBAN";

	//Facebook
	public const string Facebook = "FACEBOOK";

	//Twitter
	public const string Twitter = "TWITTER";

	//未定义
	public const string None = "NONE";

}

/*
 * Registration form. Input callbacks store the email and both passwords; AgreeBtn toggles
 * agreement and enables or disables the confirm button to match. SubmitRegister checks the fields
 * in order, showing a dialog and stopping at the first failure, then sends the request with the
 * channel taken from ResLoader. Register reads the JSON reply; a code of 200 stores the uid and
 * token, and any other code shows the server message.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserRegister : MonoBehaviour {
    public Sprite nomal, unable;
    public GameObject doneImg;
    public GameObject protocalBtn;
    public Button confirmBtn;
    /// <summary>
    /// Starts as agreed, so the first AgreeBtn call unticks the box.
    /// </summary>
    private bool isAgree = true;
    private string email = string.Empty;
    private string password = string.Empty;
    private string password2 = string.Empty;

	public void Cancle()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        gameObject.SetActive(false);
    }

    public void AgreeBtn()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        if (!isAgree)
        {
            isAgree = true;
            doneImg.SetActive(true);
            confirmBtn.enabled = true;
            // The confirm sprite and enabled state always follow isAgree.
            confirmBtn.GetComponent<Image>().sprite = nomal;
        }
        else
        {
            isAgree = false;
            confirmBtn.enabled = false;
            doneImg.SetActive(false);
            confirmBtn.GetComponent<Image>().sprite = unable;
        }
    }

    public void Protocal()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        Application.OpenURL(ConfigManager.userAgreementUrl);
    }

    public void SubmitRegister()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        if (!isAgree)
        {
            Utils.ShowDialogCommon("请同意签署用户协议！", GameObject.Find("MainCanvas"), null);
            return;
        }
        if (email.Length <= 0)
        {
            Utils.ShowDialogCommon("邮箱不能为空！", GameObject.Find("MainCanvas"), null);
            return;
        }
        if (password.Length <= 0)
        {
            Utils.ShowDialogCommon("密码不能为空！", GameObject.Find("MainCanvas"), null);
            return;
        }
        if (password2.Length <= 0)
        {
            Utils.ShowDialogCommon("确认密码不能为空！", GameObject.Find("MainCanvas"), null);
            return;
        }
		// Only the first password's length is checked; a match then guarantees the second one fits
		// too. Example: a 5-character password fails here even if both fields match.
		if(password.Length < 6 || password.Length > 20)
		{
			Utils.ShowDialogCommon("密码的长度为6-20！", GameObject.Find("MainCanvas"), null);
			return;
		}
        if(!password.Equals(password2))
        {
            Utils.ShowDialogCommon("两次输入的密码不一样！", GameObject.Find("MainCanvas"), null);
            return;
        }

        // The channel comes from the ResLoader on the object named "Main Camera", and the reply
        // goes to Register.
        StartCoroutine(NetWorkUtils.UserRegister(email, 
            password, GameObject.Find("Main Camera").GetComponent<ResLoader>().channel, Register));
    }

    public void GetInpupEmail(string str)
    {
        email = str;
    }

    public void GetInpupPassword(string str)
    {
        password = str;
    }

    public void GetInpupPassword2(string str)
    {
        password2 = str;
    }

    private void Register(string response)
    {
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(response);
        // The reply must have an integer "code" field; 200 means success.
        int code = (int)jd["code"];

        if (code == 200)
        {
			// The analytics event is sent only when the environment is "production".
			if (ConfigManager.currentEnvriment.Equals ("production")) {
				Umeng.Analytics.Event ("register_user");
			} 
            int uid = (int)jd["uid"];
            string token = (string)jd["token"];

            PlayerPrefsMgr.Uid = uid;
            PlayerPrefsMgr.Token = token;
            // The token is stored in three places, and NetUrl gets it with a "Bearer " prefix for
            // later requests.
            NetUrl.token = "Bearer " + token;
            ConfigManager.token = token;

            Utils.ShowLoading();

            // The protocol status update ignores its response.
            StartCoroutine(NetWorkUtils.ChangeProtocolStatus((string res) => { return; }));
            GameObject.Find("Main Camera").GetComponent<ResLoader>().isVisitorLogin = true;
            GameObject.Find("Main Camera").GetComponent<DrawTest>().enabled = true;
        }
        else
        {
            // On failure, the server's "msg" text is shown as is.
            string message = (string)jd["msg"];
            Utils.ShowDialogCommon(message, GameObject.Find("MainCanvas"), null);
        }
    }
}

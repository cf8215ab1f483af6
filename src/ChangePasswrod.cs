/*
 * Collects a verification code, a new password and its confirmation from input callbacks, checks
 * them locally, then resets the password with two chained server calls. SendEmail supplies the
 * email through SetEmail before this panel is used. The verify request returns a token that the
 * change request needs, so the second call starts only inside the first call's callback, and only
 * on code 200. A failure in either response shows that response's msg in a dialog on MainCanvas.
 * Success hides this panel and shows UserLogin once the dialog is confirmed.
 */
using UnityEngine;
using LitJson;
using App.Audio;

public class ChangePasswrod : MonoBehaviour
{
    string verifycode = string.Empty;
    string password = string.Empty;
    string password2 = string.Empty;
    string email = string.Empty;
    string token = string.Empty;

    void Start()
    {
        Utils.CloseLoading();
    }

    public void Cancle()
    {
        CommonAudioMgr.Instance.PlayButton();
        this.gameObject.SetActive(false);
    }
    public void SetEmail(string str)
    {
        email = str;
    }
    /// <summary>
    /// The checks run in order and stop at the first failure: empty code, empty password, empty
    /// confirmation, length outside 6 to 20, then mismatch. For example, "abc12" typed twice fails
    /// the length check before the match is ever compared.
    /// </summary>
    public void ChangePassword()
    {
        CommonAudioMgr.Instance.PlayButton();
        if (verifycode.Length <= 0)
        {
            Utils.ShowDialogCommon("验证码不能为空！", GameObject.Find("MainCanvas"));
            return;
        }
        if (password.Length <= 0)
        {
            Utils.ShowDialogCommon("密码不能为空！", GameObject.Find("MainCanvas"));
            return;
        }
        if (password2.Length <= 0)
        {
            Utils.ShowDialogCommon("确认密码不能为空！", GameObject.Find("MainCanvas"));
            return;
        }
        if (password.Length < 6 || password.Length > 20)
        {
            Utils.ShowDialogCommon("密码的长度为6-20！", GameObject.Find("MainCanvas"));
            return;
        }
        if (!password.Equals(password2))
        {
            Utils.ShowDialogCommon("两次输入的密码不一样！", GameObject.Find("MainCanvas"));
            return;
        }
        // The email is not checked here, so an empty email from a missing SetEmail call reaches
        // the server as is.
        StartCoroutine(NetWorkUtils.VerifyCode(email, verifycode, (response) =>
        {
            JsonData json = JsonMapper.ToObject(response);
            int code = (int)json["code"];
            if (code == 200)
            {
                // This token authorizes the change request. It is stored and passed straight into
                // the nested call below.
                token = (string)json["verifyCodeToken"];
                StartCoroutine(NetWorkUtils.ChangePassword(email, token, password, (res) =>
                {
                    JsonData js = JsonMapper.ToObject(res);
                    int result = (int)js["code"];
                    if (result == 200)
                    {
                        Utils.ShowDialogCommon("修改成功！点击进入登录界面！", GameObject.Find("MainCanvas"), () =>
                         {
                             CommonAudioMgr.Instance.PlayButton();
                             this.gameObject.SetActive(false);
                             GameObject.Find("MainCanvas").transform.Find("UserLogin").gameObject.SetActive(true);
                         });
                    }
                    else
                    {
                        string msg = (string)js["msg"];
                        Utils.ShowDialogCommon(msg, GameObject.Find("MainCanvas"));
                    }
                }));
            }
            else
            {
                Utils.ShowDialogCommon((string)json["msg"], GameObject.Find("MainCanvas"));
            }
        }));
    }
	/// <summary>
	/// These three setters are input-field callbacks. The fields start empty, so ChangePassword
	/// rejects any field the user never edited.
	/// </summary>
	public void GetInpupCode(string str)
	{
		verifycode = str;
	}
	public void GetInpupPassword(string str)
	{
		password = str;
	}
	public void GetInpupPassword2(string str)
	{
		password2 = str;
	}
}

/*
 * Takes an email and password from input callbacks, rejects empty values, then logs in through
 * NetWorkUtils.UserLogin. On code 200 it stores the uid and token in PlayerPrefsMgr, NetUrl and
 * ConfigManager. It then sets ResLoader.isVisitorLogin and enables DrawTest on Main Camera, which
 * starts the QR and share flow. On any other code it closes the loading indicator and shows the
 * server's msg.
 */
using UnityEngine;
using LitJson;
using App.Audio;

public class LoginManager : MonoBehaviour
{
    string email = string.Empty;
    string password = string.Empty;
    void Start()
    {
    }
    public void InputEmail(string str)
    {
        email = str;
    }
    public void InputPasswrod(string str)
    {
        password = str;
    }
    public void Cancle()
    {
        CommonAudioMgr.Instance.PlayButton();
        this.gameObject.SetActive(false);
    }
    public void Login()
    {

        CommonAudioMgr.Instance.PlayButton();
        if (email.Length <= 0)
        {
            Utils.ShowDialogCommon("邮箱不能为空！", GameObject.Find("MainCanvas"));
            return;
        }
        if (password.Length <= 0)
        {
            Utils.ShowDialogCommon("密码不能为空！", GameObject.Find("MainCanvas"));
            return;
        }
        Utils.ShowLoading();
        // GameLoading stays active on success because nothing in the success branch hides it. Only
        // the failure branch calls CloseLoading.
        GameObject.Find("MainCanvas").transform.Find("GameLoading").gameObject.SetActive(true);
        StartCoroutine(NetWorkUtils.UserLogin(email, password, (response) =>
        {
            JsonData json = JsonMapper.ToObject(response);
            int code = (int)json["code"];
            if (code == 200)
            {
                string token = (string)json["token"];
                int uid = (int)json["uid"];
                PlayerPrefsMgr.Uid = uid;
                PlayerPrefsMgr.Token = token;
                // NetUrl gets the token with a "Bearer " prefix, in the form of an HTTP
                // Authorization value. ConfigManager and PlayerPrefsMgr keep the raw token.
                NetUrl.token = string.Concat("Bearer ", token);
                ConfigManager.token = token;
                // The flag is set before DrawTest is enabled because DrawTest's Save coroutine
                // reads it once its images are written, and only then decides on GetUserData.
                GameObject.Find("Main Camera").GetComponent<ResLoader>().isVisitorLogin = true;
                GameObject.Find("Main Camera").GetComponent<DrawTest>().enabled = true;

            }
            else
            {
                Utils.CloseLoading();
                string msg = (string)json["msg"];
                Utils.ShowDialogCommon(msg, GameObject.Find("MainCanvas"));
            }
        }));
    }

    /// <summary>
    /// Switches panels by hiding this one and activating the FindPassword child of MainCanvas,
    /// whose email step leads on to FindPassword2.
    /// </summary>
    public void ForgetPassword()
    {
        CommonAudioMgr.Instance.PlayButton();
        this.gameObject.SetActive(false);
        GameObject.Find("MainCanvas").transform.Find("FindPassword").gameObject.SetActive(true);
    }
}

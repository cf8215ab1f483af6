/*
 * Sends the typed email through NetWorkUtils.SendEmail and closes loading before it reads the
 * response. On code 200 it hides itself, activates FindPassword2 and hands the email to that
 * panel's ChangePasswrod through SetEmail. The reset request depends on that handoff. On other
 * codes it shows the server's msg.
 */
using UnityEngine;
using LitJson;
using App.Audio;

public class SendEmail : MonoBehaviour
{
    public string email = string.Empty;

    void Start()
    {
    }
    public void InputEmail(string str)
    {
        email = str;
    }
    public void SubmitEmail()
    {
        CommonAudioMgr.Instance.PlayButton();
        if (email.Length <= 0)
        {
            Utils.ShowDialogCommon("邮箱不能为空！", GameObject.Find("MainCanvas"));
            return;
        }
        Utils.ShowLoading();
        StartCoroutine(NetWorkUtils.SendEmail(email, (response) =>
        {
            Utils.CloseLoading();
            JsonData json = JsonMapper.ToObject(response);
            int code = (int)json["code"];
            if (code == 200)
            {
                // The panel switch and the handoff happen only on success, so a failed send leaves
                // this panel open for another try.
                this.gameObject.SetActive(false);
                GameObject.Find("MainCanvas").transform.Find("FindPassword2").gameObject.SetActive(true);
                // SetEmail is called on each success, so a retry with a new address overwrites the
                // stored one.
                GameObject.Find("MainCanvas").transform.Find("FindPassword2").GetComponent<ChangePasswrod>().SetEmail(email);
            }
            else
            {
                string msg = (string)json["msg"];
                Utils.ShowDialogCommon(msg, GameObject.Find("MainCanvas"));
            }
        }));
    }
    public void Cancle()
    {
        CommonAudioMgr.Instance.PlayButton();
        this.gameObject.SetActive(false);
    }
}

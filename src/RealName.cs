/*
 * Collects a real name and an ID number, rejects empty values, and submits them through
 * NetWorkUtils.RealNameAC. While the panel is active, the gesture on Background_1 is removed, and
 * it is added back when the panel is disabled. On code 200 it refreshes ConfigManager.user from
 * the user fetched by uid and hides the panel from the dialog callback.
 */
using UnityEngine;
using LitJson;
using App.Audio;

public class RealName : MonoBehaviour {

	string realname = string.Empty;
	string idCard = string.Empty;

	public void InputRealName(string str)
	{
		realname = str;
	}
	public void InputIDCard(string str)
	{
		idCard = str;
	}
    /// <summary>
    /// The path IndexPanel/BackgroundLayer/Background_1 must exist with a FingerEvent component, or
    /// enabling or disabling this panel throws.
    /// </summary>
    void OnEnable()
    {
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().RemoveGesture();
    }
    void OnDisable()
    {
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().AddGesture();
    }
    public void Cancle()
	{
		CommonAudioMgr.Instance.PlayButton();
		this.gameObject.SetActive (false);
	}
	public void Submit()
	{
		CommonAudioMgr.Instance.PlayButton();
		if (realname.Length <= 0) {
			Utils.ShowDialogCommon ("姓名不能为空！", GameObject.Find ("MainCanvas"));
			return;
		}
		if (idCard.Length <= 0) {
            Utils.ShowDialogCommon("身份证号不能为空！", GameObject.Find("MainCanvas"));
			return;
		}
		Utils.ShowLoading ();
		StartCoroutine (NetWorkUtils.RealNameAC (realname, idCard, (response) => 
			{
				JsonData json = JsonMapper.ToObject(response);
				int code = (int)json["code"];
				// Loading is closed before branching, so success and failure both clear it.
				Utils.CloseLoading();
				if(code == 200)
				{
					ConfigManager.user=NetWorkUtils.GetUser(PlayerPrefsMgr.Uid).userr;
					// The panel hides only when the dialog's callback runs, so OnDisable restores
					// the gesture at that point and not earlier.
					Utils.ShowDialogCommon ("认证成功！", GameObject.Find ("MainCanvas"),()=>{this.gameObject.SetActive(false);});
                }
                else
                {
                    string msg = (string)json["msg"];
                    Utils.ShowDialogCommon(msg, GameObject.Find("MainCanvas"));
                }



            }));
	}
}

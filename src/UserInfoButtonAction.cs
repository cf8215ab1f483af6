/*
 * Handles the user header buttons. Avatar, crystal and task taps mask the grandparent and then
 * reuse the NewAppearPanel of the ToolButtonAction on IndexPanel to show an existing panel. The
 * candy button instead creates a new ExchangePanel from its prefab under MainCanvas and fills it
 * at once.
 */
using UnityEngine;

public class UserInfoButtonAction : MonoBehaviour {
    //点击个人头像
    public void UserAvatarButtonAction() {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        Utils.AppearBlackMaskPanel(transform.parent.parent);
        GameObject.Find("MainCanvas").transform.FindChild("IndexPanel").GetComponent<ToolButtonAction>().NewAppearPanel("PersonPanel",true);
    }
    //点击个人金币
    public void UserCrystalButtonAction() {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        Utils.AppearBlackMaskPanel(transform.parent.parent);
        // The name includes "(Clone)", so the target must be a previously instantiated panel that
        // is still under MainCanvas with its default clone name.
        GameObject.Find("MainCanvas").transform.FindChild("IndexPanel").GetComponent<ToolButtonAction>().NewAppearPanel("BuyCrystalPanel(Clone)",true);
    }
    //点击任务
    public void TaskButtonAction() {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        Utils.AppearBlackMaskPanel(transform.parent.parent);
        GameObject.Find("MainCanvas").transform.FindChild("IndexPanel").GetComponent<ToolButtonAction>().NewAppearPanel("TaskPanel",true);
    }
    //糖果兑换
    public void UserCandyButtonAction() {
        App.Audio.CommonAudioMgr.Instance.PlayWindow();
        GameObject objExchange = Instantiate(Resources.Load("Perfabs/UIPerfabs/ExchangePanel"), GameObject.Find("MainCanvas").transform) as GameObject;
        objExchange.transform.localScale=Vector3.one;
        // z of -45 moves the new panel toward the camera, relative to MainCanvas.
        objExchange.transform.localPosition = new Vector3(0,0,-45);
        objExchange.GetComponent<ExchangeManager>().UpdateMessage();
    }
}

/*
 * Backs a panel for joining a room by the id typed into roomId. Search calls
 * RoomController.JoinRoom; on code 200 it sets join mode and closes the panel, otherwise it shows
 * a full-room dialog. The background swipe gesture is removed while the panel is enabled and added
 * back when it is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SearchGroup : MonoBehaviour
{
    public Text roomId;

    public void Cancle()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        // Both objects are found by their instantiated clone names, so this lookup depends on
        // those prefab names.
        GameObject.Destroy(GameObject.Find("BlackMask(Clone)"));
        GameObject.Destroy(GameObject.Find("SearchGroupPanel(Clone)"));
    }

    public void Search()
    {
        Utils.ShowLoading();
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        RoomController controller = GameObject.Find("MainCanvas").GetComponent<RoomController>();
        StartCoroutine(controller.JoinRoom(roomId.text, (rpcRequest) =>
        {
            MonoBehaviour.print("-------------joinroom");
            // Loading is closed before the code is checked, so it is dismissed on success and on
            // failure.
            Utils.CloseLoading();
            if (rpcRequest.code == 200)
            {
                ChooseGroupMode.mode = ChooseGroupMode.GROUP_MODE.join_mode;
                // Destroying the panel triggers OnDisable, which adds the gesture back.
                Destroy(this.gameObject);
                return;
            }

            // Any code other than 200 shows the same full-room message.
            Utils.ShowDialogCommon("房间人数已满", GameObject.Find("MainCanvas"), null);

        }));
    }

    private void OnEnable()
    {
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().RemoveGesture();
    }

    private void OnDisable()
    {
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().AddGesture();
    }
}

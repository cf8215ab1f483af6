/*
 * Drives the game-mode chooser panel: each button handler stores the chosen GROUP_MODE in the
 * static mode field, sets shared flags, destroys the panel clone and opens the next step, which is
 * starting the game, creating a room or showing the search panel. While the panel is enabled, the
 * index background's FingerEvent gestures are removed, and they are restored when it is disabled.
 * The rules button hides this panel and hands it to a new MobaRulePanel. AppearPanelWithName
 * spawns a named prefab under MainCanvas with a pop-in scale tween.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using App.Audio;

public class ChooseGroupMode : MonoBehaviour
{
    private RoomController controller;
    public static int flag = 0;
    private GameObject scenesLoading;
    /// <summary>
    /// Static, so the chosen value outlives the panel clone that set it once that clone is
    /// destroyed.
    /// </summary>
    public static GROUP_MODE mode;
    private GameObject rulegameobject;
    public enum GROUP_MODE
    {
        default_mode = -1,
        single_mode = 1,
        group_mode = 2,
        create_mode = 3,
        join_mode = 4,
        team_mode = 5
    }
    void Start()
    {
        // The rules button is found by its child name, so the prefab must have a child named
        // exactly "Button (3)" or Start throws.
        rulegameobject = transform.FindChild("Button (3)").gameObject;
        var button = rulegameobject.GetComponent<Button>();
        button.onClick.AddListener(MobaRule);
        
    }
    private void OnEnable()
    {
        // Background gestures stay off for as long as this panel is active and are switched back
        // on in OnDisable, so the two calls must stay paired.
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().RemoveGesture();
    }
    private void OnDisable()
    {
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_1").GetComponent<FingerEvent>().AddGesture();
    }
    public void MobaRule()
    {
        CommonAudioMgr.Instance.PlayButton();
        // The panel is only deactivated, not destroyed, so the object still exists when it is
        // handed to MobaRuleManager.Init below.
        gameObject.SetActive(false);
        GameObject mobaRulePanel = (GameObject)Resources.Load("Perfabs/UIPerfabs/MobaRulePanel") as GameObject;
        mobaRulePanel = Instantiate(mobaRulePanel);
        mobaRulePanel.transform.parent = GameObject.Find("MainCanvas").transform;
        mobaRulePanel.transform.localScale = Vector3.one;
        mobaRulePanel.GetComponent<RectTransform>().anchoredPosition = new Vector3(0.0f, 0.0f);
        mobaRulePanel.GetComponent<MobaRuleManager>().Init(gameObject);
    }

    /// <summary>
    /// single mode of the choose the gruopmode
    /// </summary>
    public void SingleMode()
    {
        CommonAudioMgr.Instance.PlayWindow();
        NewIndexManager.indexPanelTranformStatus = 2;
        ConfigManager.isOnline = true;
        mode = GROUP_MODE.single_mode;
        // Destroy is deferred to the end of the frame, so the StartGame call below still runs from
        // this component.
        Destroy(GameObject.Find("ChooseGroupMode(Clone)"));
        GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").GetComponent<GameTypeButtonAction>().StartGame();
    }

    /// <summary>
    /// to the mode-createroompanel
    /// </summary>
    public void CreateRoom()
    {
        CommonAudioMgr.Instance.PlayWindow();
        mode = GROUP_MODE.create_mode;
        NewIndexManager.indexPanelTranformStatus = 2;
        ConfigManager.isOnline = true;
        Destroy(GameObject.Find("ChooseGroupMode(Clone)"));
        // The loading indicator is shown before the room request, and the RoomController is looked
        // up on MainCanvas at call time.
        Utils.ShowLoading();
        controller = GameObject.Find("MainCanvas").GetComponent<RoomController>();
        controller.CreateRoom();
    }

    /// <summary>
    /// to the mode-joinroompanel
    /// </summary>
    public void JoinRoom()
    {
        CommonAudioMgr.Instance.PlayWindow();
        mode = GROUP_MODE.join_mode;
        Destroy(GameObject.Find("ChooseGroupMode(Clone)"));
        // Unlike the other two modes, joining leaves indexPanelTranformStatus and
        // ConfigManager.isOnline as they were.
        AppearPanelWithName("SearchGroupPanel" , true);
    }
    public GameObject AppearPanelWithName(string panelName , bool isAnimat)
    {
        // If a clone of the panel already sits under MainCanvas, the method returns null and
        // creates nothing, so callers must handle null.
        if (GameObject.Find("MainCanvas").transform.Find(panelName + "(Clone)") != null)
        {
            return null;
        }
        GameObject mainCanvas = GameObject.Find("MainCanvas");
        GameObject obj = Instantiate(Resources.Load("Perfabs/UIPerfabs/" + panelName) as GameObject);
        obj.transform.parent = mainCanvas.transform;
        // The panel starts at zero scale; the iTween ScaleTo below grows x and y to 1 over 0.4
        // seconds with an easeOutBack overshoot.
        obj.GetComponent<RectTransform>().localScale = new Vector3(0, 0);
        obj.GetComponent<RectTransform>().anchoredPosition = new Vector3(0.0f, 0.0f);
        Hashtable hashTableParam = new Hashtable();
        hashTableParam.Add("easeType", iTween.EaseType.easeOutBack);
        hashTableParam.Add("time", 0.4f);
        hashTableParam.Add("loopType", "none");
        hashTableParam.Add("y", 1);
        hashTableParam.Add("x", 1);
        iTween.ScaleTo(obj, hashTableParam);

        return obj;
    }
}

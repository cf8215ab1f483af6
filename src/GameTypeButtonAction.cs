/*
 * Handles the index screen's game-mode buttons and help panels. Each online mode button shows
 * loading and runs ContinueGame, which asks the server for the player's status. If a game is
 * already under way it stores its connection data and loads GameScene; otherwise it calls the
 * mode's action, which sets ConfigManager.gameMode and isOnline and calls InitRoomController. That
 * method attaches a RoomController to MainCanvas and wires its callbacks, which open the team
 * panel for the room's mode, show the queue roulette, load the game on a queue key or tear
 * everything down on close. State is shared through ConfigManager, ChooseGroupMode.mode and UI
 * objects found by name.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using App.Audio;
using App.UIComponents.CommonUI;
using System.Collections.Generic;
using LitJson;

public class GameTypeButtonAction : MonoBehaviour {

	// Use this for initialization
    void Start()
    {
        // Each time this component starts, the group mode goes back to the default.
        ChooseGroupMode.mode = ChooseGroupMode.GROUP_MODE.default_mode;
    }

    /// <summary>
    /// Runs as RoomController.OnBegin: it clears any loading panel, then opens the group chooser
    /// unless play is single-mode Normal or the mode is Timing.
    /// </summary>
    public void CallBackFuction() {
        if(GameObject.Find("LoadingPanel(Clone)") != null){
            Destroy(GameObject.Find("LoadingPanel(Clone)"));
        }
        if(ChooseGroupMode.mode == ChooseGroupMode.GROUP_MODE.single_mode && ConfigManager.gameMode == GameMode.Normal || ConfigManager.gameMode == GameMode.Timing){
        }else{
            ShowChooseGroup();
        }
    }

	/*游戏说明*/
	public void OpenExplain(){
		CommonAudioMgr.Instance.PlayButton ();
		GameObject perfab = (GameObject)Instantiate (Resources.Load ("Perfabs/UIPerfabs/PlayExplain")) as GameObject;
		perfab.transform.parent = GameObject.Find ("MainCanvas").transform;
		perfab.transform.localScale = Vector3.one;
		perfab.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 0);
		// The close button only destroys this instance of the explain panel.
		perfab.transform.Find ("bg").Find ("Close").GetComponent<Button> ().onClick.AddListener (delegate {
			CommonAudioMgr.Instance.PlayButton ();
			Destroy (perfab);
		});
	}

	/*组队PVP基础玩法*/
	public void OpenBasicPlay(){
		CommonAudioMgr.Instance.PlayButton ();
		GameObject perfab = Instantiate(Resources.Load ("Perfabs/UIPerfabs/MobaRulePanel")) as GameObject;
		perfab.transform.parent = GameObject.Find ("MainCanvas").transform;
		perfab.transform.localScale = Vector3.one;
		perfab.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 0);
		// The rule panel is set to basic-play content, then given this object before it opens.
		perfab.GetComponent<MobaRuleManager> ().isBasicPlay ();
		perfab.GetComponent<MobaRuleManager> ().Init (this.gameObject);
	}
	public void CLoseBasicPlay(){
	}

	//战力说明
	public void OpenFightHelp(){
		CommonAudioMgr.Instance.PlayButton ();
		// Background gestures are removed while the help panel is open, and CloseFightHelp adds
		// them back, so the two calls must pair.
		GameObject.Find ("IndexPanel").transform.Find ("BackgroundLayer").Find ("Background_1").GetComponent<FingerEvent> ().RemoveGesture ();
		GameObject.Find ("MainCanvas").transform.FindChild ("FightHelp").gameObject.SetActive (true);
		GameObject.Find ("MainCanvas").transform.FindChild ("FightHelp").SetAsLastSibling ();
	}
	public void CloseFightHelp(){
		CommonAudioMgr.Instance.PlayButton ();
		GameObject.Find ("IndexPanel").transform.Find ("BackgroundLayer").Find ("Background_1").GetComponent<FingerEvent> ().AddGesture ();
		GameObject.Find ("MainCanvas").transform.FindChild ("FightHelp").gameObject.SetActive (false);
	}

	public void InitRoomController(){
		// The controller is created and wired only when MainCanvas has no SocketAgent; otherwise
		// the group chooser is shown directly.
		if(GameObject.Find("MainCanvas").GetComponent<SocketAgent>() == null){
			RoomController roomController = GameObject.Find("MainCanvas").AddComponent<RoomController>();

			roomController.OnBegin = new Action(CallBackFuction);
			roomController.roomRpc.roomMessageHandler.StartQueue += StartQueue;
			roomController.roomRpc.roomMessageHandler.QueueFail += QueueFail;
			// A queue key means a match was found, so the game scene loads.
			roomController.OnRecvQueueKey = new Action<RecvQueueKey> ((recvQueueKey) => {
				CommonUIMgr.Instance.SceneLoading ("GameScene");
				});

				// On connection close, every room panel is destroyed or hidden, both network
				// components are removed from MainCanvas and a network-break dialog is shown.
				roomController.OnClose = new Action(() => {

					Destroy(GameObject.Find("BlackMask(Clone)"));

					Destroy (GameObject.Find ("LoadingPanel(Clone)"));
					Destroy (GameObject.Find ("ChooseGroupMode(Clone)"));	
					if(GameObject.Find("FiveGroupPanel(Clone)")){
						GameObject.Find("FiveGroupPanel(Clone)").SetActive(false);
					}
					if(GameObject.Find("TwoGroupPanel(Clone)")){
						GameObject.Find("TwoGroupPanel(Clone)").SetActive(false);
					}		
					Destroy (GameObject.Find ("SearchGroupPanel(Clone)"));
					Destroy (GameObject.Find ("MobaRoulette(Clone)"));
					Destroy(GameObject.Find("MainCanvas").GetComponent<SocketAgent>());
					Destroy(GameObject.Find("MainCanvas").GetComponent<RoomController>());

					Utils.ShowDialogCommon(Localization.Instance.NetBreak,GameObject.Find("MainCanvas"),null);

				});

			// Room mode 3 maps to Moba and 4 to TA, and both use the five-player panel; mode 1
			// maps to Normal with the two-player panel. Any other code only closes loading. The
			// panel is created if missing, then filled with the room info.
			roomController.OnRoomInfo = new Action<GroupInfoStruct>((GroupInfoStruct all) => {
				print("--------------OnRoomInfo");
				Utils.CloseLoading();
				if(all.roomInfo.gameMode == 3){					
					ConfigManager.gameMode = GameMode.Moba;
					if(GameObject.Find("FiveGroupPanel(Clone)") == null){
						ChooseGroupMode choose = new ChooseGroupMode ();
						choose.AppearPanelWithName ("FiveGroupPanel",false);
					}
					GameObject.Find("FiveGroupPanel(Clone)").GetComponent<FiveGroup>().SetInfo(all);
				}else if(all.roomInfo.gameMode == 1){
					ConfigManager.gameMode = GameMode.Normal;
					if(GameObject.Find("TwoGroupPanel(Clone)") == null){
						ChooseGroupMode choose = new ChooseGroupMode ();
						choose.AppearPanelWithName ("TwoGroupPanel",false);
					}
					GameObject.Find("TwoGroupPanel(Clone)").GetComponent<TwoGroup>().SetInfo(all);
				}else if(all.roomInfo.gameMode == 4){
					ConfigManager.gameMode = GameMode.TA;
					if(GameObject.Find("FiveGroupPanel(Clone)") == null){
						ChooseGroupMode choose = new ChooseGroupMode ();
						choose.AppearPanelWithName ("FiveGroupPanel",false);
					}
					GameObject.Find("FiveGroupPanel(Clone)").GetComponent<FiveGroup>().SetInfo(all);
				}
			});
		}else{
			ShowChooseGroup();
		}
	}
		
	public void StartGame(){
		Utils.ShowLoading ();

		RoomController rc = GameObject.Find("MainCanvas").GetComponent<RoomController>();

		// Single mode queues alone through SingleQueueBegin, and every other mode queues as a
		// group.
		if(ChooseGroupMode.mode == ChooseGroupMode.GROUP_MODE.single_mode){
			rc.SingleQueueBegin ();
		}else{
			rc.QueueBegin();
		}
	}

	/// <summary>
	/// When queueing starts, the first team panel found is hidden, or the search panel is
	/// destroyed, and the roulette takes its place.
	/// </summary>
	public void StartQueue(){	

		Utils.CloseLoading ();

		NewIndexManager.indexPanelTranformStatus = 2;
		if(GameObject.Find("FiveGroupPanel(Clone)") != null){
			GameObject.Find("FiveGroupPanel(Clone)").SetActive(false);	
		}else if(GameObject.Find("TwoGroupPanel(Clone)") != null){
			GameObject.Find("TwoGroupPanel(Clone)").SetActive(false);
		}else if(GameObject.Find("SearchGroupPanel(Clone)") != null){
			Destroy (GameObject.Find ("SearchGroupPanel(Clone)"));
		}

		ChooseGroupMode choose = new ChooseGroupMode ();
		choose.AppearPanelWithName ("MobaRoulette",false);
	}

	/// <summary>
	/// When queueing fails, the roulette is removed. A group goes back to the team panel for its
	/// mode: five-player for Moba or TA, two-player otherwise. A single player gets a failure
	/// dialog instead.
	/// </summary>
	public void QueueFail(){

		if(GameObject.Find("MobaRoulette(Clone)") != null){
			Destroy(GameObject.Find("MobaRoulette(Clone)"));
		}
		if(ChooseGroupMode.mode != ChooseGroupMode.GROUP_MODE.single_mode){
			if(ConfigManager.gameMode == GameMode.Moba || ConfigManager.gameMode == GameMode.TA){
				GameObject.Find("MainCanvas").transform.Find("FiveGroupPanel(Clone)").gameObject.SetActive(true);
			}else{
				GameObject.Find("MainCanvas").transform.Find("TwoGroupPanel(Clone)").gameObject.SetActive(true);
			}

		}else{
			Destroy(GameObject.Find("BlackMask(Clone)"));
			Utils.ShowOneBtnDialog("排队失败！",GameObject.Find("MainCanvas"),null);
		}
	}

	private void ShowChooseGroup(){

		Utils.CloseLoading ();
		Utils.AppearBlackMaskPanel(GameObject.Find("MainCanvas").transform);
		ChooseGroupMode choose = new ChooseGroupMode ();
		choose.AppearPanelWithName ("ChooseGroupMode", true);

		// The mask becomes a button, so a tap outside the chooser closes both.
		GameObject.Find ("BlackMask(Clone)").AddComponent<Button> ();
		GameObject.Find ("BlackMask(Clone)").GetComponent<Button> ().onClick.AddListener (delegate() {
			Destroy (GameObject.Find ("BlackMask(Clone)"));
			Destroy (GameObject.Find ("ChooseGroupMode(Clone)"));		
		});
		//第一次进入活动时出现的说明界面
		if (PlayerPrefsMgr.MobaFirst == 1 && ConfigManager.gameMode == GameMode.Moba) {
			PlayerPrefsMgr.MobaFirst = 2;
			GameObject obj = GameObject.Find ("ChooseGroupMode(Clone)");
			obj.GetComponent<ChooseGroupMode> ().MobaRule ();
			obj.transform.SetAsLastSibling();

		}
		if (PlayerPrefsMgr.NormalFirst == 1 && ConfigManager.gameMode == GameMode.Normal) {
			PlayerPrefsMgr.NormalFirst = 2;
			GameObject obj = GameObject.Find ("ChooseGroupMode(Clone)");
			obj.GetComponent<ChooseGroupMode> ().MobaRule ();
			obj.transform.SetAsLastSibling();
		}
		if (PlayerPrefsMgr.TAFirst == 1 && ConfigManager.gameMode == GameMode.TA) {
			PlayerPrefsMgr.TAFirst = 2;
			GameObject obj = GameObject.Find ("ChooseGroupMode(Clone)");
			obj.GetComponent<ChooseGroupMode> ().MobaRule ();
			obj.transform.SetAsLastSibling();
		}
	}

	/// <summary>
	/// Only ever set to false here, so one instance launches standalone play at most once.
	/// </summary>
	private bool isClickAlone = true;

	/*单机活动*/
	public void StandaloneGameButtonAction(){
		if (isClickAlone) {
			isClickAlone = false;
			CommonAudioMgr.Instance.PlayButton ();
			// Guidance step 5 moves to 6 when standalone play starts.
			if (PlayerPrefsMgr.GuidanceStep == 5) {
				PlayerPrefsMgr.GuidanceStep = 6;
			}
			NewIndexManager.indexPanelTranformStatus = 1;
			ConfigManager.gameMode = GameMode.Standalone;
			ConfigManager.isOnline = false;
			CommonUIMgr.Instance.SceneLoading("GameScene");
		}
	}

	private bool isClickNormal = true;

	/*普通活动*/
	public void OnlineGameButtonAction(){
		CommonAudioMgr.Instance.PlayButton ();
		Utils.ShowLoading ();
		ConfigManager.gameMode = GameMode.Normal;
		// The coroutine runs only up to its first yield here, so the finger effect is removed
		// without waiting for the status check.
		StartCoroutine (ContinueGame (new Action (OnlineGame)));
		//移除普通活动的手指动画
		if(PlayerPrefsMgr.GuidanceStep > 0)
		{
			Transform hand_effect = GameObject.Find("IndexPanel").transform.Find("BackgroundLayer").Find("Background_2").Find("Online").Find("finger(Clone)");		
			if(hand_effect != null){
				Destroy(hand_effect.gameObject);
			}
		}
	}

	private void OnlineGame(){
		// Reaching guidance step 11 ends the guidance: the step becomes -1 and the Guidance
		// component is removed.
		if(PlayerPrefsMgr.GuidanceStep == 11){
			PlayerPrefsMgr.GuidanceStep = -1;
			Destroy(GetComponent<Guidance>());
		}
		ConfigManager.gameMode = GameMode.Normal;
		ConfigManager.isOnline = true;
		InitRoomController ();
	}

	/*TA活动*/
	public void ChallengeGameButtonAction(){
		CommonAudioMgr.Instance.PlayButton ();
		Utils.ShowLoading ();
		StartCoroutine (ContinueGame (new Action (TaGame)));
	}

	private void TaGame(){
		ConfigManager.isOnline = true;
		ConfigManager.gameMode = GameMode.TA;
		InitRoomController ();
	}

	/*PVP组队活动*/
	public void MobaGameButtonAction(){
		CommonAudioMgr.Instance.PlayButton ();
		Utils.ShowLoading ();
		StartCoroutine (ContinueGame (new Action (MobaGame)));
	}

	private void MobaGame(){
		// While mobaEnable is "0", a waiting panel opens in place of the queue and closes itself
		// when tapped.
		if(ConfigManager.mobaEnable.Equals("0")){
			Utils.CloseLoading();
			GameObject panel = (GameObject)Instantiate (Resources.Load ("Perfabs/UIPerfabs/MobaWaiting"));
			panel.transform.parent = this.transform.parent.parent;
			panel.transform.localPosition = new Vector2(0,0);
			panel.transform.localScale = new Vector2(1,1);
			panel.GetComponent<Button>().onClick.AddListener(delegate {
				Destroy(panel);
			});

		}else{
			ConfigManager.gameMode = GameMode.Moba;
			ConfigManager.isOnline = true;
			InitRoomController ();
		}
	}
	/// <summary>
	/// Activates the ready panel, puts it under MainCanvas and centres it at unit scale.
	/// </summary>
	public void AppearSJReadyPanel(){
		GameObject.Find ("MainCanvas").transform.Find ("SJReadyPanel").gameObject.SetActive (true);
		GameObject SjReadyPanel = GameObject.Find ("MainCanvas").transform.Find ("SJReadyPanel").gameObject;
		SjReadyPanel.transform.SetParent (GameObject.Find ("MainCanvas").transform);
		SjReadyPanel.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 0);
		SjReadyPanel.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1);
	}

	/// <summary>
	/// A request error or an unparseable reply closes loading and stops, so the action never runs.
	/// A game counts as under way only when addr, key and mapId are all non-empty, and then its
	/// data is stored in ConfigManager; udpAddr and teamId are copied without checks.
	/// </summary>
	public static IEnumerator ContinueGame(Action action){
		Dictionary<string, string> dicStatusGet = new Dictionary<string, string>();
		dicStatusGet.Add("token", PlayerPrefsMgr.Token);
		WWW wwwStatusGet = HTTP.Get(NetUrl.get_status, dicStatusGet, null);
		yield return wwwStatusGet;
		
		HttpStatus? jsonStatus = null;
		if (string.IsNullOrEmpty(wwwStatusGet.error)) {
			try {
				jsonStatus = JSON.Parse<HttpStatus>(wwwStatusGet.text);
			} catch (Exception) {
				jsonStatus = null;
			}
		}
		if (jsonStatus == null) {
			Utils.CloseLoading ();
			yield break;
		}
		Status status = jsonStatus.Value.status;
		
		if(status.addr != null && status.addr != string.Empty 
		   && status.key != null && status.key != string.Empty
		   && status.mapId != null && status.mapId != string.Empty){

			ConfigManager.gameKey = status.key;
			ConfigManager.gameAddr = status.addr;
			ConfigManager.gameUdpAddr = status.udpAddr;
			ConfigManager.gameMapId = status.mapId;
			ConfigManager.gameMode = status.gameMode;
			ConfigManager.gameTeamId = status.teamId;
			ConfigManager.isOnline = true;

			// This resumption loads the scene directly, unlike the queue-key path.
			SceneManager.LoadScene("GameScene");
		}else{
			action.Invoke ();
		}
	}

	private void OpenPanelCompletion() {
		if (this != null) {

		}
	}
}

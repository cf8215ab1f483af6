/*
 * Drives one game scene. Awake finds the camera view, object managers, border and UI controller by
 * their scene object names, then adds either an online or a standalone mode controller, and input,
 * restart and item use are passed on to that controller. Start shows the loading layer when online
 * or the worm chooser when offline, then starts two repeating coroutines, a one-second heartbeat
 * and a 100 ms HUD refresh. Both coroutines do nothing until SetCharacter supplies the player's
 * worm, and SetCharacter also schedules GameBegin 0.1 s later. Setters push in map, leaderboard,
 * friend and firefly data, and the HUD refresh reads them according to ConfigManager.gameMode.
 * NearAgent and FarAgent register and retire scene objects in the per-type ObjectManager
 * registries, and Clear and GameOverClear sweep those registries at the end of a round.
 */
using System;
using System.Collections;
using App.Audio;
using App.UIComponents.CommonUI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = System.Random;
using UVector2 = UnityEngine.Vector2;
using UVector3 = UnityEngine.Vector3;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Application id passed to the IM SDK's init call in LoginIM.
	/// </summary>
	private const uint YunVaAppId = 0u; // YUNVA_APP_ID_PLACEHOLDER

	private View view;
	/// <summary>
	/// Added in Awake: an OnlineGameController when ConfigManager.isOnline is set, otherwise a
	/// StandaloneGameController. The heartbeat, Clear and Home rely on the online type and cast to
	/// it.
	/// </summary>
	private GameEventInterface gameModeControlle;
	private StarManager starManager;
	private WormManager wormManager;
	private FieldManager fieldManager;
	private BuildingManager buildingManager;
	private FireflyManager fireflyManager;
	private FlyerManager flyerManager;
	private Border border;
	private Worm worm;
	/// <summary>
	/// Best score from the last Settlement; in Timing mode Share reports this instead of the worm's
	/// Hp.
	/// </summary>
	private int timingMaxScore = 0;

	/// <summary>
	/// Friend worms drawn on the minimap in Normal and Timing modes; starts as an empty array, not
	/// null.
	/// </summary>
	public SimpleWorm[] friends = new SimpleWorm[0];

	// 地图大小
	[HideInInspector] public uint worldWidth;
	[HideInInspector] public uint worldHeight;
	/// <summary>
	/// In Normal and TA modes only a positive value starts the countdown; the other modes count
	/// from mapBegainTime instead.
	/// </summary>
	[HideInInspector] public long mapEndTime = 0; // 地图结束时间
	/// <summary>
	/// Target score passed to UpdateTAIcon on every TA refresh.
	/// </summary>
	[HideInInspector] public long taWinScore = 0;
	[HideInInspector] public long mapBegainTime;
	[HideInInspector] public MobaMapInfo mobaMapInfo = null;
	/// <summary>
	/// The Normal, Timing and Normal_ refresh reads tops[0], so this must hold at least one entry
	/// before the hub layer is active in those modes.
	/// </summary>
	private SimpleWorm[] tops = null;
	[HideInInspector] public TAMapInfo taMapInfo;
	[HideInInspector] public GameSceneUIController gameSceneUIController;
	/// <summary>
	/// Counter behind GetTempId, which keeps it at or above 1000000000.
	/// </summary>
	private uint tempId;
	private RecvFirefly[] fireFlys;

	void Awake()
	{
		// Preloads the group that OnDestroy unloads under the same name.
		ResourcesLoader.PreloadingGroup("GameScene_Awake");

		gameSceneUIController = GameObject.Find("Canvas").GetComponent<GameSceneUIController>();
		view = GameObject.Find("Main Camera").GetComponent<View>();
		starManager = GameObject.Find("StarManager").GetComponent<StarManager>();
		wormManager = GameObject.Find("WormManager").GetComponent<WormManager>();
		fieldManager = GameObject.Find("FieldManager").GetComponent<FieldManager>();
		buildingManager = GameObject.Find("BuildingManager").GetComponent<BuildingManager>();
		fireflyManager = GameObject.Find("FireflyManager").GetComponent<FireflyManager>();
		flyerManager = GameObject.Find("FlyerManager").GetComponent<FlyerManager>();
		border = GameObject.Find("Border").GetComponent<Border>();

		Application.targetFrameRate = 60;
		if (ConfigManager.isOnline)
		{
			gameModeControlle = gameObject.AddComponent<OnlineGameController>();
			// LoginIM runs from here only on an online reconnection.
			if (ResLoader.isReconnection)
			{
				LoginIM();
			}
		}
		else
		{
			gameModeControlle = gameObject.AddComponent<StandaloneGameController>();
		}
	}

	/// <summary>
	/// Initializes the IM SDK, with debug logging only in the "development" environment, and logs
	/// the result; any non-zero result from YunVa_Init counts as failure and is not retried. An
	/// IMManager is then added to the Canvas only when one is not already there.
	/// </summary>
	private void LoginIM()
	{
		// 初始化SDK，必须最开始运行
		bool isDebug = false;
		if (ConfigManager.currentEnvriment.Equals("development"))
		{
			isDebug = true;
		}

		int initResult = YunvaIM.YunVaImSDK.instance.YunVa_Init(0u, YunVaAppId, Application.persistentDataPath, isDebug, false);
		if (initResult == 0)
		{
			Debug.Log("初始化成功...");
		}
		else
		{
			Debug.Log("初始化失败...");
		}

		// 添加IM消息处理组建，云涯服务器返回的所有消息都会从此处转发过来
		if (ConfigManager.isOnline && GameObject.Find("Canvas").GetComponent<IMManager>() == null)
		{
			print("--------------------登录----------添加IMManager");
			GameObject.Find("Canvas").AddComponent<IMManager>();
		}
	}

	void Start()
	{
		ResourcesLoader.PreloadingGroup("GameScene_Start");

		if (ConfigManager.isOnline)
		{
			gameSceneUIController.ShowLayer(GameSceneUILayer.Loading);
		}
		else //训练场
		{
			ShowChooseWorm();
		}

		// Both intervals run for the life of this object. Each callback checks for a worm first,
		// so neither does anything until SetCharacter.
		SetInterval(1, EverySecond);
		SetInterval(.1f, Every100ms);
	}

	/// <summary>
	/// Runs the action once after the delay as a coroutine on this object, so it does not run if
	/// the object is destroyed first.
	/// </summary>
	public void SetTimeout(float second, Action action)
	{
		StartCoroutine(Timeout(second, action));
	}

	public void SetInterval(float second, Action action)
	{
		StartCoroutine(Interval(second, action));
	}

	/// <summary>
	/// Each call comes after its wait, so the 0.1 s refresh first fires about 0.1 s after Start;
	/// the loop has no exit of its own.
	/// </summary>
	IEnumerator Interval(float second, Action action)
	{
		while (true)
		{
			yield return new WaitForSeconds(second);
			action();
		}
	}

	IEnumerator Timeout(float second, Action action)
	{
		yield return new WaitForSeconds(second);
		action();
	}

	void OnDestroy()
	{
		// Empties the shared object registry before the two preloaded resource groups are
		// unloaded.
		ObjectManager.Clear();

		//安全卸载资源
		ResourcesLoader.UnloadGroup("GameScene_Awake");
		ResourcesLoader.UnloadGroup("GameScene_Start");
	}

	/// <summary>
	/// Each call makes a new warning panel under the Canvas. The prefab's local position is copied
	/// because SetParent keeps world position by default.
	/// </summary>
	public void ShowWarning(string content)
	{
		Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
		GameObject loadedPrefab = Resources.Load<GameObject>("Perfabs/Warning");
		GameObject warningPanel = Instantiate(loadedPrefab);
		warningPanel.transform.SetParent(canvas.transform);
		warningPanel.GetComponent<RectTransform>().localPosition = loadedPrefab.GetComponent<RectTransform>().localPosition;
		warningPanel.GetComponent<WarningController>().SetWarningContent(content);
	}

	/// <summary>
	/// Gives the camera its target and stores the worm that the heartbeat, the HUD refresh and the
	/// input checks read; GameBegin follows 0.1 s later.
	/// </summary>
	public void SetCharacter(Worm worm)
	{
		view.SetCharacter(worm);
		this.worm = worm;

		SetTimeout(.1f, GameBegin);
	}

	public Worm GetCharacter()
	{
		return this.worm;
	}

	public void SetTops(SimpleWorm[] tops)
	{
		this.tops = tops;
	}

	public void SetFriendInfo(SimpleWorm[] worms)
	{
		this.friends = worms;
	}

	public void SetFireFlyInfo(RecvFirefly[] flyers)
	{
		this.fireFlys = flyers;
	}

	public void SetMobaMapInfo(MobaMapInfo mobaMapInfo)
	{
		this.mobaMapInfo = mobaMapInfo;
	}

	public void SetTAMapInfo(TAMapInfo info)
	{
		taMapInfo = info;
	}

	public void Settlement(Settlement settlement)
	{
		int addXp = settlement.addXp;
		int addCandy = settlement.addCandy;
		timingMaxScore = settlement.timingMaxScore;
		var levelSlider = gameSceneUIController.GameOverLevelSlider;

		// If the game-over slider is not yet visible, the XP gain is queued with DelayAddXp
		// instead of being added at once.
		if (levelSlider.gameObject.activeInHierarchy)
		{
			levelSlider.AddXp(addXp);
		}
		else
		{
			levelSlider.DelayAddXp(addXp);
		}

		gameSceneUIController.GameOverPanel.AddCandy(addCandy);
	}

	/// <summary>
	/// Returns the seconds until the local player respawns in Moba, rounded up, and 0 in other
	/// modes or when the player is not listed. In Moba, mobaMapInfo must already be set. Example:
	/// nextBirthTime 5200 ms after the unified time gives ceil(5.2) = 6. A time 1500 ms in the past
	/// gives ceil(-1.5) = -1.
	/// </summary>
	public int GetLeftNextBirthTimeInMoba()
	{
		if (ConfigManager.gameMode == GameMode.Moba)
		{
			if (mobaMapInfo.players != null)
			{
				foreach (var player in mobaMapInfo.players)
				{
					if (player.uid == ConfigManager.user.uid)
					{
						return (int) Math.Ceiling((player.nextBirthTime - Helps.GetUnifiedTime()) / 1000.0);
					}
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// Needs worm to be set already, which SetCharacter ensures by scheduling this call.
	/// </summary>
	public void GameBegin()
	{
		// 设置游戏状态 游戏进行中
		ConfigManager.gameStatus = GameStatus.GameBegin;

		// 显示界面、
		gameSceneUIController.ShowLayer(GameSceneUILayer.Hub);

		// 判断是否可控  死亡界面的显示
		if (worm.canControl)
		{
			// An uncontrollable worm starts with the death panel shown; otherwise touch input is
			// enabled and the panel hidden.
			gameSceneUIController.SetWromDeadPanelHide();
		}
		else
		{
			gameSceneUIController.SetWromDeadPanelShow();
		}

		// 每隔一秒发送一次心跳
		EverySecond();

		// 如果是冲上分，设置地图大小
		if (ConfigManager.gameMode == GameMode.Moba)
		{
			border.SetWorldSize(worldWidth, worldHeight);
			gameSceneUIController.MiniMap.SetWorldSize(worldWidth, worldHeight);
		}
		else
		{
			border.SetWorldSize(worldWidth, worldHeight);
			gameSceneUIController.MiniMap.SetWorldSize(worldWidth, worldHeight);
		}

		// 设置道具
		gameSceneUIController.Item1Button.SetId(worm.GetItemtype1Id());
		gameSceneUIController.Item2Button.SetId(worm.GetItemtype2Id());

		//设置倒计时
		if (ConfigManager.gameMode == GameMode.Normal || ConfigManager.gameMode == GameMode.TA)
		{
			if (mapEndTime > 0)
			{
				gameSceneUIController.LeftTime.SetEndTime(mapEndTime);
			}
		}
		else
		{
			// Modes other than Normal and TA count from the map start time.
			gameSceneUIController.LeftTime.SetBeginTime(mapBegainTime);
		}

		// Background audio starts last, after the HUD, the item buttons and the timers are set.
		StartCoroutine(view.PlayBackAudio());
	}

	public void GameOver()
	{
		// 游戏状态
		ConfigManager.gameStatus = GameStatus.GameCharacteDead;

		// The death panel appears one second after the death.
		StartCoroutine(Helps.DelayRun(1, gameSceneUIController.SetWromDeadPanelShow));
	}

	public void GameFinish()
	{
		// Invoke looks up ShowWinOrFail by its name, so renaming that method breaks this call
		// without a compile error.
		Invoke("ShowWinOrFail", 0.5f);
	}

	public void ShowMobaRecord(RecvMobaRecord mobaRecord)
	{
		GameOverManager.mobaRecord = mobaRecord;
	}

	public void ShowWinOrFail()
	{
		AudioMgr.Instance.StopBackgroundMusic();		
		gameSceneUIController.ShowLayer(GameSceneUILayer.WinOrFail);
		ConfigManager.gameStatus = GameStatus.GameOver;
		gameSceneUIController.WinOrFail.SetView();
	}

	public void ShowChooseWorm()
	{
		gameSceneUIController.ShowLayer(GameSceneUILayer.ChooseWorm);
	}

	private void EverySecond()
	{
		// Only an online game with a worm sends a heartbeat. Each tick shows the last measured
		// ConfigManager.ping and starts a new Ping coroutine.
		if (worm != null && gameModeControlle is OnlineGameController)
		{
			// 展示ping值
			gameSceneUIController.PingPanel.SetValue(ConfigManager.ping);
			// 只要客户端存技，就发送心跳
			StartCoroutine(((OnlineGameController) gameModeControlle).Ping(999));
		}
	}

	/// <summary>
	/// Updates the HUD only while the hub layer is active. Each mode's branch reads the data pushed
	/// in through the setters, so that data must be present: mobaMapInfo in Moba, taMapInfo in TA,
	/// and a non-empty tops in Normal, Timing and Normal_. The score shown is the worm's Hp cast to
	/// int.
	/// </summary>
	private void Every100ms()
	{
		if (worm != null)
		{
			if (gameSceneUIController.activeLayer == GameSceneUILayer.Hub)
			{
				gameSceneUIController.TopPanel.SetScore((int) worm.Hp);
				gameSceneUIController.TopPanel.SetKill(worm.kill);
				gameSceneUIController.TopPanel.SetDeath(worm.death);
				// 设置玩家icon
				if (ConfigManager.gameMode == GameMode.Moba)
				{
					gameSceneUIController.MiniMap.RefreshMiniMapInMoba(mobaMapInfo.wormHeros, mobaMapInfo.wormSoldiers, mobaMapInfo.buildings, SimpleWorm.CreateByWorm(worm), mobaMapInfo.fireflys);
					gameSceneUIController.UpdateIcon(mobaMapInfo.players, SimpleWorm.CreateByWorm(worm));
				}
				else if (ConfigManager.gameMode == GameMode.Normal || ConfigManager.gameMode == GameMode.Timing)
				{
					gameSceneUIController.Leaderboard.SetInfo(tops);
					gameSceneUIController.MiniMap.RefreshMiniMapInNormal(fireFlys, tops[0], SimpleWorm.CreateByWorm(worm), friends);
				}
				else if (ConfigManager.gameMode == GameMode.TA)
				{
					gameSceneUIController.UpdateTAIcon(taMapInfo.players, taWinScore);
					gameSceneUIController.MiniMap.RefreshMiniMapInTa(taMapInfo.wormHeros, SimpleWorm.CreateByWorm(worm), taMapInfo.fireflys);
				}
				else if (ConfigManager.gameMode == GameMode.Normal_)
				{
					gameSceneUIController.Leaderboard.SetInfo(tops);
					// Normal_ draws the same minimap without fireflies or friends.
					gameSceneUIController.MiniMap.RefreshMiniMapInNormal(null, tops[0], SimpleWorm.CreateByWorm(worm), null);
				}
			}
		}
	}

	/// <summary>
	/// Keys start at 1000000000. A counter below that value, including the initial 0, is raised to
	/// it first, so the first call returns 1000000000 and the next 1000000001. If the counter wraps
	/// past uint.MaxValue to 0, it starts again at 1000000000.
	/// </summary>
	private uint GetTempId()
	{
		if (tempId < 1000000000u)
		{
			tempId = 1000000000u;
		}

		return tempId++;
	}

	// 出现close的物件
	public void NearAgent<T>(T baseObject) where T : BaseObject
	{
		// Hands the object to its type's manager, then adds it to the ObjectManager<T> registry.
		BaseManager<T>.manager.NearGameObject(baseObject);
		ObjectManager<T>.Push(baseObject);
	}

	// 离开close的物件
	public void FarAgent<T>(T baseObject, long time = 0) where T : BaseObject
	{
		// Runs as a coroutine so that a dying object, or one whose release time has not come,
		// stays reachable for a while; time uses the same clock as Helps.GetUnifiedTime.
		StartCoroutine(Far(baseObject, time));
	}

	IEnumerator Far<T>(T baseObject, long time = 0) where T : BaseObject
	{
		// The entry under the object's own id is removed at once; the branches below decide how
		// long the object stays reachable under a temporary key before the manager's FarGameObject
		// runs.
		ObjectManager<T>.Delete(baseObject.Id);
		if (baseObject.WillBeDead || !baseObject.Alive)
		{
			// A dead or dying object is kept for two seconds.
			var tempKey = GetTempId();
			ObjectManager<T>.dict.Add(tempKey, baseObject);
			yield return new WaitForSeconds(2);
			ObjectManager<T>.Delete(tempKey);
		}
		else if (Helps.GetUnifiedTime() < time)
		{
			// A live object is kept until the unified clock reaches time; with time 0 or a time
			// already past, the last branch releases it at once.
			var tempKey = GetTempId();
			ObjectManager<T>.dict.Add(tempKey, baseObject);
			while (Helps.GetUnifiedTime() < time)
			{
				// Checks the clock once per frame.
				yield return 0;
			}

			ObjectManager<T>.Delete(tempKey);
		}
		else
		{
			ObjectManager<T>.Delete(baseObject.Id);
		}

		BaseManager<T>.manager.FarGameObject(baseObject);
	}

	/// <summary>
	/// Returns every registered flyer to its manager and ends the buffs on all registered worms,
	/// but unlike Clear it does not empty the registries.
	/// </summary>
	public void GameOverClear()
	{
		foreach (var one in ObjectManager<Flyer>.dict.Values)
		{
			flyerManager.FarGameObject(one);
		}
		foreach (var one in ObjectManager<Worm>.dict.Values)
		{
			one.SkillManager.AllBuffExpire();
		}
	}

	/// <summary>
	/// Returns every registered object of the six types to its manager, ending buffs on worms and
	/// buildings first. It then empties the registries, resets the view's last vision and, when
	/// online, clears the online controller's view state.
	/// </summary>
	public void Clear()
	{
		foreach (var one in ObjectManager<Star>.dict.Values)
		{
			starManager.FarGameObject(one);
		}

		foreach (var one in ObjectManager<Worm>.dict.Values)
		{
			one.SkillManager.AllBuffExpire();
			wormManager.FarGameObject(one);
		}

		foreach (var one in ObjectManager<Field>.dict.Values)
		{
			fieldManager.FarGameObject(one);
		}

		foreach (var one in ObjectManager<Building>.dict.Values)
		{
			one.SkillManager.AllBuffExpire();
			buildingManager.FarGameObject(one);
		}

		foreach (var one in ObjectManager<Firefly>.dict.Values)
		{
			fireflyManager.FarGameObject(one);
		}

		foreach (var one in ObjectManager<Flyer>.dict.Values)
		{
			flyerManager.FarGameObject(one);
		}

		// Runs only after all the loops, since they iterate these same registries.
		ObjectManager.Clear();
		view.ClearLastVision();
		if (gameModeControlle is OnlineGameController)
		{
			(gameModeControlle as OnlineGameController).ViewClear();
		}
	}

	public void Home()
	{
		CommonAudioMgr.Instance.PlayButton();
		// In Normal_ mode, while a guidance step is pending and TopPanel.isShowGuidance is not
		// set, leaving is refused with a dialog whose callback restarts the round.
		if (!TopPanel.isShowGuidance && PlayerPrefsMgr.GuidanceStep >= 0 && ConfigManager.gameMode == GameMode.Normal_)
		{
			Utils.ShowDialogCommon("您还没有达到300分，只有完成之后才能继续下一步哦！", GameObject.Find("Canvas"),() => {
				this.Restart();
			});
			return;
		}
		// Clears the stored game connection settings before going back to the "ready" scene.
		ConfigManager.gameKey = string.Empty;
		ConfigManager.gameAddr = string.Empty;
		ConfigManager.gameUdpAddr = string.Empty;
		ConfigManager.gameMapId = string.Empty;
		// IntPtr.Size of 4 means a 32-bit process; the IM logout happens only there, and only
		// online.
		if (IntPtr.Size == 4 && ConfigManager.isOnline)
		{
			YunvaIM.YunVaImSDK.instance.YunVaLogOut();
		}
		if (ConfigManager.isOnline)
		{
			(gameModeControlle as OnlineGameController).DeleteStatus();
		}
		CommonUIMgr.Instance.SceneLoading("ready");
		// A guidance step of 6 moves on to 8 when the player leaves.
		if (PlayerPrefsMgr.GuidanceStep ==6){PlayerPrefsMgr.GuidanceStep = 8;}
	}
	/// <summary>
	/// Does the same reset as Home, without the guidance gate or the status deletion, then loads
	/// the "loading" scene asynchronously.
	/// </summary>
	public void Loading()
	{
		ConfigManager.gameKey = string.Empty;
		ConfigManager.gameAddr = string.Empty;
		ConfigManager.gameUdpAddr = string.Empty;
		ConfigManager.gameMapId = string.Empty;
		CommonAudioMgr.Instance.PlayButton();
		if (IntPtr.Size == 4 && ConfigManager.isOnline)
		{
			YunvaIM.YunVaImSDK.instance.YunVaLogOut();
		}
		AsyncOperation async = SceneManager.LoadSceneAsync("loading");
		if (PlayerPrefsMgr.GuidanceStep ==6){PlayerPrefsMgr.GuidanceStep = 8;}
	}

	public void TimingHome()
	{
		Home();
	}

	public void Share()
	{
		CommonAudioMgr.Instance.PlayWindow();
		// Applies the same guidance gate as Home.
		if (!TopPanel.isShowGuidance && PlayerPrefsMgr.GuidanceStep >= 0 && ConfigManager.gameMode == GameMode.Normal_)
		{
			Utils.ShowDialogCommon("您还没有达到300分，只有完成之后才能继续下一步哦！", GameObject.Find("Canvas"),() => {
				this.Restart();
			});
			return;
		}
		// If no share image exists yet, the Canvas DrawTest component is enabled with share type 2
		// and the two numbers to draw; once the image exists, the share goes straight through
		// UMShareManager. Timing mode sends the best score with "-1" as the second number; other
		// modes send the worm's Hp and kill count.
		if (!System.IO.File.Exists (Application.persistentDataPath + "/QRCode/shareImage.png")) {
			GameObject.Find ("Canvas").GetComponent<DrawTest> ().enabled = true;
			GameObject.Find ("Canvas").GetComponent<DrawTest> ().shareType = 2;
			if (ConfigManager.gameMode == GameMode.Timing)
			{
				string scoreText = timingMaxScore + "";
				GameObject.Find ("Canvas").GetComponent<DrawTest> ().num1 =  scoreText;
				GameObject.Find ("Canvas").GetComponent<DrawTest> ().num2 ="-1";
			}
			else
			{
				GameObject.Find ("Canvas").GetComponent<DrawTest> ().num1 =  worm.Hp + "";
				GameObject.Find ("Canvas").GetComponent<DrawTest> ().num2 =  worm.kill + "";
			}
		} else {
			if (ConfigManager.gameMode == GameMode.Timing)
			{
				string scoreText = timingMaxScore + "";
				UMShareManager.Instance.GameOverShared("MOBA模式贪吃虫，快来一起开黑", "真人对战贪吃虫，虫在塔在，下波团战等你一起来", scoreText, "-1");
			}
			else
			{
				UMShareManager.Instance.GameOverShared("MOBA模式贪吃虫，快来一起开黑", "真人对战贪吃虫，虫在塔在，下波团战等你一起来", worm.Hp + "", worm.kill + "");
			}
		}
	}

	public void Restart()
	{
		CommonAudioMgr.Instance.PlayButton();
		gameModeControlle.Restart();
	}

	public void Rushing(bool rush)
	{
		// Only starting a rush is blocked while the worm is silenced; a release (rush false)
		// always goes through.
		if (rush && worm.IsSilenceRush())
		{
			CommonUIMgr.Instance.FloatInfo("已被禁锢，无法加速");
			return;
		}
		gameModeControlle.Rushing(rush);
	}

	public void StickDrag(float d)
	{
		gameModeControlle.StickDrag(d);
	}

	public void UseItem(byte itemtypeId)
	{
		// Items are refused offline and while the worm is skill-silenced, each time with a
		// floating message, before the call reaches the mode controller.
		if (!ConfigManager.isOnline)
		{
			CommonUIMgr.Instance.FloatInfo ("训练场无法使用技能");
			return;
		}
		if (worm.IsSilenceSkill ())
		{
			CommonUIMgr.Instance.FloatInfo ("已被沉默，无法使用技能");
			return;
		}
		gameModeControlle.UseItem(itemtypeId);
	}
}

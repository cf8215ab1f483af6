/*
 * Runs the client side of an online match. Awake finds scene components and spawns a socket agent.
 * Start connects it and wires socket events and server-message callbacks to the game controller
 * and view. Once linked, it measures ping and clock offset before asking the server for a new
 * player. Each frame, Update walks the shared object registries: it finishes pending deaths,
 * extends worm forecasts, eases worms toward them and reacts once to the player's character dying.
 * Input methods forward to gameRpc, and movement is sent only every fourth frame.
 */
using UnityEngine;
using System.Collections;
using SimpleFrame.Utils;
using System;

public class OnlineGameController : MonoBehaviour ,GameEventInterface{

    private View view;
	public GameRpc gameRpc;

    private SocketAgent socketAgent;
    UdpClient udpClient;
    private GameController gameController;
    private WormManager wormManager;
    private GameSceneUIController gameSceneUIController;

    private int udpFrameNumber;
    private bool useUdp;

     //移动补间时间
    private int moveTweenTime = 50;
    //移动预测时间  预测时间/每帧预测的长度
    private int moveForecastTime = 500;
   

    /// <summary>
    /// Resolves every dependency, including gameRpc, before Start runs, so Start can attach
    /// handlers to gameRpc's message handler; each GameObject.Find that returns null makes the
    /// chained GetComponent throw.
    /// </summary>
    void Awake()
    {   
        gameSceneUIController = GameObject.Find("Canvas").GetComponent<GameSceneUIController>();

        gameController = gameObject.GetComponent<GameController>();
        wormManager = GameObject.Find("WormManager").GetComponent<WormManager>();

        GameObject socketAgentPrefab = (GameObject)Resources.Load("Perfabs/SocketAgent");
        socketAgent = Instantiate(socketAgentPrefab).GetComponent<SocketAgent>();

        gameRpc = new GameRpc(socketAgent, null);

        view = GameObject.Find("Main Camera").GetComponent<View>();
    }

    void Start()
    {
        // Begin runs when the link is up, OnMessage decodes each incoming frame, and Interrupt
        // shows the disconnect dialog.
        socketAgent.LinkToGameServer();
        socketAgent.OnLinked += Begin;
        socketAgent.OnMessage += OnMessage;
        socketAgent.OnClose += Interrupt;

        view.OnChangeSight += ChangeSight;

        // The handler gets the controller reference as well as one event per server message kind,
        // each routed to a controller or view method.
        gameRpc.gameMessageHandler.gameController = gameController;
        gameRpc.gameMessageHandler.OnNewCharacter += gameController.SetCharacter;
        gameRpc.gameMessageHandler.OnMapTop += gameController.SetTops;
        gameRpc.gameMessageHandler.OnFriendInfo += gameController.SetFriendInfo;
        gameRpc.gameMessageHandler.OnMapFlyer += gameController.SetFireFlyInfo;
        gameRpc.gameMessageHandler.OnMobaMapInfo += gameController.SetMobaMapInfo;
        gameRpc.gameMessageHandler.OnTAMapInfo += gameController.SetTAMapInfo;
        gameRpc.gameMessageHandler.OnResVersionUnEqual += ResVersionUnEqual;
        gameRpc.gameMessageHandler.OnClear += gameController.Clear;
        gameRpc.gameMessageHandler.OnSettlement += gameController.Settlement;
        gameRpc.gameMessageHandler.OnMoveTo += view.SetPosition;
        gameRpc.gameMessageHandler.OnMobaRecord += gameController.ShowMobaRecord;
        gameRpc.gameMessageHandler.GameFinish += gameController.GameFinish;
    }

    void Update()
    {
        long now = Helps.GetUnifiedTime();
        // Frame duration in milliseconds, e.g. a deltaTime of 0.016 s gives 16.
        Int32 intervalT = (int)(Time.deltaTime * 1000);

        foreach (Worm worm in ObjectManager<Worm>.dict.Values)
        {
            // Deaths are scheduled by setting WillBeDead and DeadTime; OnDie fires on the first
            // frame past DeadTime, and clearing the flag keeps it from firing again.
            if (worm.WillBeDead)
                if (now > worm.DeadTime)
                {
                    worm.OnDie();
                    worm.WillBeDead = false;
                }


            if (worm.Alive)
            {
                bool hasForecast = false;

                // Adds predicted waypoints while the last one is less than moveTweenTime (50 ms)
                // ahead of now and the forecasts span less than moveForecastTime (500 ms); the
                // loop ends only when one of these stops holding.
                while (worm.GetLastWayPointTime() - now < moveTweenTime 
                    && worm.ForecastWayPointNumber * ConfigManager.intervalTime < moveForecastTime)
                {
                    worm.Forecast();
                    hasForecast = true;
                }

                bool isOutto = worm.SkillManager.GetRBool(ValueName.isOutOfControl);



                // A locally controlled worm that is not out of control only has its position eased
                // here; other worms also get rotation eased.
                if (worm.canControl && !isOutto)
                {
                    worm.RefreshForecastOnlineFrame();

                    float moveRate = worm.GetMoveRate(now, intervalT);
                    worm.FollowByMoveRate(moveRate);
                }
                else
                {
                    // After new forecast points, the position is refreshed before following the
                    // new target.
                    if (hasForecast) { worm.RefreshPosition(); }

                    float rate = worm.GetMoveRate(now, intervalT);
                    worm.FollowByMoveRate(rate);
                    worm.FollowByRotateRate(rate);
                }
            }
            else
            {
                if (worm.isCharacte)
                {
                    // Switching the status away from GameBegin makes this block run only once per
                    // death, although the dead character is seen again every frame.
                    if (ConfigManager.gameStatus == GameStatus.GameBegin)
                    {
                        ConfigManager.gameStatus = GameStatus.GameCharacteDead;

                        if (ConfigManager.gameMode == GameMode.Moba)
                        {
                            worm.death += 1;

                            // Moba also starts switching the camera to a teammate; each mode
                            // counts the death and shows the dead panel after one second.
                            StartCoroutine(ObservedMod());

                            StartCoroutine(Helps.DelayRun(1.0f, gameSceneUIController.SetWromDeadPanelShow));
                        }
                        else if (ConfigManager.gameMode == GameMode.TA)
                        {
                            worm.death += 1;
                            StartCoroutine(Helps.DelayRun(1.0f, gameSceneUIController.SetWromDeadPanelShow));
                        }
                        else if (ConfigManager.gameMode == GameMode.Normal)
                        {
                            worm.death += 1;
                            StartCoroutine(Helps.DelayRun(1.0f, gameSceneUIController.SetWromDeadPanelShow));
                        }
                    }
                }
            }

        }

        // Buildings use the same deferred-death pattern as worms; fireflies and flyers below
        // update themselves each frame.
        foreach (Building building in ObjectManager<Building>.dict.Values)
        {
            if (building.WillBeDead)
                if (now > building.DeadTime)
                {
                    building.OnDie();
                    building.WillBeDead = false;
                }
        }

        foreach (Firefly firefly in ObjectManager<Firefly>.dict.Values)
        {
            firefly.Update();
        }

        foreach (Flyer flyer in ObjectManager<Flyer>.dict.Values)
        {
            flyer.Update();
        }
    }

    public void Begin(object sender, EventArgs e)
    {
        Helps.Print("Begin");
        StartCoroutine(StartCoroutineBegin());
    }

    IEnumerator StartCoroutineBegin()
    {
        // Zeroing these makes Ping treat its sample as the first one: pingMin is reset to 999999
        // and delayTime is taken directly.
        ConfigManager.ping = 0;
        ConfigManager.pingMin = 0;
        ConfigManager.delayTime = 0;

        yield return StartCoroutine(Ping(9999));

        // Runs after the ping finishes, whether or not a reply arrived.
        NewPlayer();
    }

    private int lastSightWidth;
    private int lastSightHeight;
    public void ViewClear()
    {
        // Zeroing forces the next ChangeSight call to send even if the rounded size is unchanged.
        lastSightHeight = 0;
        lastSightWidth = 0;
    }

    /// <summary>
    /// 断线
    /// </summary>
    public void Interrupt()
    {
        Utils.ShowDialogCommon(Localization.Instance.NetBreak, GameObject.Find("Canvas"),delegate()
        {
            // Confirming the dialog calls gameController.Loading.
            gameController.Loading();
        });
    }
    /// <summary>
    /// 收到消息
    /// </summary>
    /// <param name="bytes"></param>
    void OnMessage(byte[] bytes)
    {
        Message message = new Message(bytes);
        gameRpc.gameMessageHandler.Handle(message);
    }
    /// <summary>
    /// 切换视野
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    void ChangeSight(ushort width, ushort height)
    {
        // Rounds up to the next multiple of 100, always strictly above: 250 becomes 300, 300
        // becomes 400 and 0 becomes 100; inputs above 65499 wrap when cast back to ushort.
        ushort changeWidth = (ushort)((width / 100 + 1) * 100 );
        ushort changeHeight = (ushort)((height / 100 + 1) * 100);

        // Only a change of bucket reaches the server, so small view resizes send nothing.
        if (lastSightHeight != changeHeight || lastSightWidth != changeWidth)
        {
            lastSightHeight = changeHeight;
            lastSightWidth = changeWidth;
            gameRpc.ChangeSight(changeWidth, changeHeight);
        }

    }
    /// <summary>
    /// 新角色
    /// </summary>
    public void NewWorm()
    {
        gameRpc.NewWorm();
    }
    /// <summary>
    /// 新玩家
    /// </summary>
    void NewPlayer()
    {
        gameRpc.NewPlayer();
    }
    /// <summary>
    /// 查找id
    /// </summary>
    public void SetWormId()
    {
        gameRpc.SetWormId();
    }
    /// <summary>
    /// 重置角色
    /// </summary>
    public void Restart()
    {
        Helps.Print("-----------------Restart-NewWorm");
        NewWorm();
    }

    public void Rushing(bool isRushing)
    {
        gameRpc.Rushing(isRushing);
    }
    /// <summary>
    /// 移动
    /// </summary>
    /// <param name="d"></param>
    public void StickDrag(float d)
    {
		// The local target heading applies at once, but the network send below happens only on
		// frames whose frameCount is divisible by 4.
		if (gameController.GetCharacter().canControl) {
			gameController.GetCharacter ().targetD = d;
		}

        if (Time.frameCount % 4 == 0)
        {
            lastD = d;
            if (useUdp)
                gameRpc.GoByUdp(int.Parse(ConfigManager.gameMapId), ConfigManager.user.uid, udpFrameNumber += 1, d);
            else
                gameRpc.Go(d);
        }
    }

    private float lastD;
    private long lastDUpdateTime;
    /// <summary>
    /// 使用道具
    /// </summary>
    /// <param name="itemtypeId"></param>
    public void UseItem(byte itemtypeId)
    {
        gameRpc.UseItem(itemtypeId);
    }

    public void DeleteStatus()
    {
        gameRpc.DeleteStatus();
    }

    /// <summary>
    /// 观察状态
    /// </summary>
    /// <param name="wormId"></param>
    public void ObservedWorm(UInt32 wormId)
    {
        gameRpc.ObservedWorm(wormId);
    }

    IEnumerator ObservedMod()
    {
        // Picks the teammate hero with the highest hp from a snapshot taken before the wait; the
        // strict comparison keeps the first of equal values and never picks hp 0, leaving
        // MaxWormId 0 as "none found".
        SimpleWorm[] Heros = gameController.mobaMapInfo.wormHeros;
        UInt32 MaxWormId = 0;
        UInt32 Maxhp = 0;

        for (int i = 0; i < Heros.Length; i++)
        {
            if (Heros[i].teamId == ConfigManager.gameTeamId
                && Heros[i].hp > Maxhp)
            {
                Maxhp = Heros[i].hp;
                MaxWormId = Heros[i].id;
            }
        }
        
        yield return new WaitForSeconds(1.0f);

        // The switch happens only if the character is still dead after one second.
        if (MaxWormId != 0 && !gameController.GetCharacter().Alive)
        {
            ObservedWorm(MaxWormId);
        }
    }

	public IEnumerator Ping(int waitTime = 999)
	{
		if (ConfigManager.pingMin == 0) {
			ConfigManager.pingMin = 999999;
		}


		long begin = Helps.GetTimeStamp();


		RpcRequest rpcPack = gameRpc.RequestPing();
		yield return rpcPack.Wait (waitTime);
		
		if (rpcPack.result != null) {
			long time = long.Parse (rpcPack.result as string);
			long now = (long)Helps.GetTimeStamp ();
			// Half the round trip is taken as the one-way ping; e.g. a request at 1000 answered at
			// 1100 gives 50.
			long ping = (now - begin ) / 2;


			// Estimated offset of the server clock from the local one: a server time of 5060 read
			// at 1100 with ping 50 gives 5060 - 1100 + 50 = 4010.
			long delay = time - now + ping;

			

			if (ping < ConfigManager.pingMin) {
				ConfigManager.pingMin = (int)ping;
			} else {
				// Each sample that does not improve the minimum raises it by 1.
				ConfigManager.pingMin += 1;
			}


			// The offset is replaced outright when unified time is more than 1000 off the server
			// or unset; otherwise only samples under twice the minimum ping are blended in at 40%.
			if (Math.Abs(time - Helps.GetUnifiedTime()) > 1000 || ConfigManager.delayTime == 0) {
				ConfigManager.delayTime = delay;

			} else if ( ping < ConfigManager.pingMin * 2) {
				ConfigManager.delayTime = (long)(ConfigManager.delayTime * 0.6f + delay * 0.4f);

			}

			ConfigManager.ping = (int)ping;



		} else {
			// A missing reply records ping 999 and leaves pingMin and the offset untouched.
			ConfigManager.ping = 999;
		}
	
	}



	public void ResVersionUnEqual()
	{
		gameController.ShowWarning ("游戏资源已更新，请重新启动游戏");


        // Clearing and destroying the socket agent stops further traffic after the warning.
        socketAgent.Clear();
        Destroy(socketAgent.gameObject);
    }
}

/*
 * Bridges the room socket and the UI. Awake adds a SocketAgent, links it to the gate server and
 * forwards its connect, close and message events. Incoming bytes are wrapped in Message objects
 * and handled by roomRpc.roomMessageHandler, which raises the queue-key and room-info callbacks.
 * The queue key's game server details are copied into ConfigManager before listeners run. Public
 * methods build SendNewPlayer requests from ConfigManager's token, user id and game mode plus a
 * region, and pass them to RoomRpc.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RoomController : MonoBehaviour
{
    /// <summary>
    /// Optional listeners; each is checked for null before it is invoked, so unset ones are
    /// skipped.
    /// </summary>
    public Action<RecvQueueKey> OnRecvQueueKey;
    public Action<GroupInfoStruct> OnRoomInfo;
    public Action OnBegin;
    public Action OnClose;

    [SerializeField]
    SocketAgent socketAgent;
    public RoomRpc roomRpc;

    void Awake()
    {
        socketAgent = gameObject.AddComponent<SocketAgent>();
        socketAgent.LinkToGateServer();
        socketAgent.OnLinked += Begin;
        socketAgent.OnMessage += OnMessage;
        socketAgent.OnClose += Close;
        roomRpc = new RoomRpc(socketAgent);
        // The handler's events are routed through this class so ConfigManager is updated before
        // outside listeners see a queue key.
        roomRpc.roomMessageHandler.OnRecvQueueKey += RecvQueueKey;
        roomRpc.roomMessageHandler.OnRoomInfo += RecvRoomInfo;
    }

    void RecvRoomInfo(GroupInfoStruct GroupInfoStruct)
    {
        if (OnRoomInfo != null)
        {
            OnRoomInfo(GroupInfoStruct);
        }
    }

    void RecvQueueKey(RecvQueueKey queueKey)
    {
        // Stores where and how to join the match so the game scene can read it from ConfigManager.
        ConfigManager.gameAddr = queueKey.addr;
        ConfigManager.gameUdpAddr = queueKey.udpAddr;
        ConfigManager.gameKey = queueKey.key;
        ConfigManager.gameMapId = queueKey.mapId;
        ConfigManager.gameTeamId = queueKey.teamId;
        if (OnRecvQueueKey != null)
        {
            OnRecvQueueKey(queueKey);
        }
    }

    void Close()
    {
        // Without a close listener, the disconnect is only printed.
        if (OnClose != null)
        {
            OnClose();
        }
        else
        {
            print("连接断开");
        }
    }

    void Begin(object sender, EventArgs e)
    {
        Helps.Print("开始");
        if (OnBegin != null)
        {
            OnBegin();
        }
    }

    void Interrupt()
    {
        Utils.ShowDialogCommon(Localization.Instance.NetBreak, FindObjectOfType<Canvas>().gameObject, () =>
        {
            Destroy(gameObject);
        });
    }

    void OnMessage(byte[] bytes)
    {
        var message = new Message(bytes);
        roomRpc.roomMessageHandler.Handle(message);
    }

    /// <summary>
    /// 创建房间
    /// </summary>
    public void CreateRoom()
    {
        SendNewPlayer sendNewPlayer = new SendNewPlayer()
        {
            token = ConfigManager.token,
            gameMode = (byte)ConfigManager.gameMode,
            uid = ConfigManager.user.uid,
            region = GetRegion()
        };
        roomRpc.CreateRoom(sendNewPlayer);
    }

    /// <summary>
    /// 加入房间
    /// </summary>
    /// <param name="roomId"></param>
    /// <param name="callback"></param>
    public IEnumerator JoinRoom(string roomId, Action<RpcRequest> callback = null)
    {
        SendNewPlayer player = new SendNewPlayer()
        {
            token = ConfigManager.token,
            uid = ConfigManager.user.uid,
            gameMode = (byte)ConfigManager.gameMode,
            roomId = roomId,
            region = GetRegion()
        };
        // The request object goes to the callback after the wait, so the caller can check the
        // server's answer; the callback is optional.
        var rr = roomRpc.RequestJoinRoom(player);
        yield return rr.Wait(0);
        if (callback != null)
        {
            callback(rr);
        }
    }

    /// <summary>
    /// 退出房间
    /// </summary>
    public void QuitRoom()
    {
        roomRpc.QuitRoom();
    }

    /// <summary>
    /// 开始匹配
    /// </summary>
    public void QueueBegin()
    {
        roomRpc.QueueBegin();
    }

    /// <summary>
    /// 取消匹配
    /// </summary>
    public void QueueCancel()
    {
        roomRpc.QueueCancel();
    }

    /// <summary>
    /// 单机对战
    /// </summary>
    public void SingleQueueBegin()
    {
        SendNewPlayer sendNewPlayer = new SendNewPlayer()
        {
            token = ConfigManager.token,
            gameMode = (byte)ConfigManager.gameMode,
            uid = ConfigManager.user.uid,
            region = GetRegion()
        };
        roomRpc.SingleQueueBegin(sendNewPlayer);
    }

    /// <summary>
    /// 获取选择区
    /// </summary>
    /// <returns></returns>
    public string GetRegion()
    {
        string region;
        if (string.IsNullOrEmpty(PlayerPrefsMgr.Region))
        {
            // With no saved choice, the region with the lowest measured ping wins. For example,
            // pings of 40 and 999 pick the 40 one, and ties keep list order. First throws if the
            // region list is empty.
            region = ConfigManager.serverGameRegion.OrderBy(m => m.ping).First().region;
        }
        else
        {
            region = PlayerPrefsMgr.Region;
        }
        Helps.Print(region);
        return region;
    }
}

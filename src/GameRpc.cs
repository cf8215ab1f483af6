/*
 * Client-side game commands. Each method builds a packet with SendMessageFormat and pushes it over
 * the socket agent, except GoByUdp, which goes through the UDP client. The base constructor sends
 * the protocol version before the UDP client and the GameMessageHandler are set. RequestPing alone
 * registers a pending RpcRequest, so its caller can wait on the returned handle until
 * BaseRpc.RpcResponse marks it answered.
 */
using SimpleFrame.Utils;
using LitJson;
using UnityEngine;

public class GameRpc : BaseRpc
{
    public GameMessageHandler gameMessageHandler;

    public GameRpc(SocketAgent socketAgent, UdpClient udpClient) : base(socketAgent)
    {
        this.socketAgent = socketAgent;
        this.udpClient = udpClient;

        // Created last, after both transports are assigned, and given this instance.
        gameMessageHandler = new GameMessageHandler(this);
    }

    /// <summary>
    /// 改变视野
    /// </summary>
    /// <param name="sightWidth"></param>
    /// <param name="sightHeight"></param>
    public void ChangeSight(ushort sightWidth, ushort sightHeight)
    {
        this.socketAgent.Send(SendMessageFormat.ChangeSight(sightWidth, sightHeight));
    }

    /// <summary>
    /// 新虫子
    /// </summary>
    public void NewWorm()
    {
        Helps.Print("NewWorm");
        this.socketAgent.Send(SendMessageFormat.NewWorm(ConfigManager.gameWormId));
    }

    /// <summary>
    /// 进入游戏
    /// </summary>
    public void NewPlayer()
    {
        Helps.Print("NewPlayer");
        // All login fields come from ConfigManager, so they must be set before this call; they
        // travel as JSON inside opcode 109.
        this.socketAgent.Send(SendMessageFormat.NewPlayer(ConfigManager.nickname, ConfigManager.token, ConfigManager.gameMode, ConfigManager.user.uid, ConfigManager.gameKey, ConfigManager.gameMapId));

    }

    /// <summary>
    /// 设置虫子的id
    /// </summary>
    public void SetWormId()
    {
        Helps.Print("SetWormId");
        this.socketAgent.Send(SendMessageFormat.SetWormId(ConfigManager.gameWormId));
    }

    /// <summary>
    /// 是否加速
    /// </summary>
    /// <param name="isRushing"></param>
    public void Rushing(bool isRushing)
    {
        this.socketAgent.Send(SendMessageFormat.IsRushing(isRushing));
    }

    /// <summary>
    /// 移动
    /// </summary>
    /// <param name="d"></param>
    public void Go(float d)
    {
        this.socketAgent.Send(SendMessageFormat.Go(d));
    }

    /// <summary>
    /// 发送移动命令
    /// </summary>
    /// <param name="d"></param>
    public void GoByUdp(int mapId, int uid, int frameNumber, float d)
    {
        // Unlike Go, the UDP packet also carries the map id, the uid and a 24-bit frame number in
        // front of the direction.
        this.udpClient.Send(SendMessageFormat.GoByUdp(mapId, uid, frameNumber, d).GetContent());
    }


    /// <summary>
    /// 使用物品
    /// </summary>
    /// <param name="itemtypeId"></param>
    public void UseItem(byte itemtypeId)
    {
        this.socketAgent.Send(SendMessageFormat.UseItem(itemtypeId));
    }



    /// <summary>
    /// 观察
    /// </summary>
    public void ObservedWorm(uint wormId)
    {
        this.socketAgent.Send(SendMessageFormat.ObservedWorm(wormId));
    }


    /// <summary>
    /// 请求ping
    /// </summary>
    public RpcRequest RequestPing()
    {
        // The ping key-value is wrapped by RpcPack with the new id, and that wrapped content is
        // what goes out.
        var rpc = this.CreateRpcRequest(SendMessageFormat.KeyValue("ping"));
        this.socketAgent.Send(rpc.content);
        return rpc;
    }

    /// <summary>
    /// 请求删除状态
    /// </summary>
    public void DeleteStatus()
    {
        this.socketAgent.Send(SendMessageFormat.KeyValue("deleteStatus"));
    }
}

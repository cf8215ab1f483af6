/*
 * Room and matchmaking commands, all sent over the socket as key-value messages, with the player
 * serialized to JSON where one is passed. RequestJoinRoom is the only one wrapped as an RPC so its
 * answer can be awaited.
 */
using LitJson;
using SimpleFrame.Utils;
using UnityEngine;

public class RoomRpc : BaseRpc
{
    public RoomMessageHandler roomMessageHandler;

    public RoomRpc(SocketAgent socketAgent) : base(socketAgent)
    {
        this.socketAgent = socketAgent;

        roomMessageHandler = new RoomMessageHandler(this);
    }

    public void CreateRoom(SendNewPlayer player)
    {
        // Sends the same joinRoom key as JoinRoom; there is no separate create key here.
        this.socketAgent.Send(SendMessageFormat.KeyValue("joinRoom", JSON.Stringify(player)));
    }

    public void JoinRoom(SendNewPlayer player)
    {
        this.socketAgent.Send(SendMessageFormat.KeyValue("joinRoom", JSON.Stringify(player)));
    }

    public void QuitRoom()
    {
        this.socketAgent.Send(SendMessageFormat.KeyValue("quitRoom"));
    }

    public void QueueBegin()
    {
        this.socketAgent.Send(SendMessageFormat.KeyValue("queueBegin"));
    }

    public void QueueCancel()
    {
        this.socketAgent.Send(SendMessageFormat.KeyValue("queueCancel"));
    }

    public void SingleQueueBegin(SendNewPlayer player)
    {
        this.socketAgent.Send(SendMessageFormat.KeyValue("singleQueueBegin", JSON.Stringify(player)));
    }

    public RpcRequest RequestJoinRoom(SendNewPlayer player)
    {
        // Wrapped with an id, unlike JoinRoom, so the reply can be matched through RpcResponse.
        var rpc = this.CreateRpcRequest(SendMessageFormat.KeyValue("joinRoom", JSON.Stringify(player)));
        this.socketAgent.Send(rpc.content);
        return rpc;
    }
}

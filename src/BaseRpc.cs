/*
 * Base class for the socket RPC classes. Construction sends the protocol version at once.
 * CreateRpcRequest registers a pending request under its id, and RpcResponse later fills that
 * request, marks it answered and unregisters it.
 */
using System.Collections.Generic;
using LitJson;
using SimpleFrame.Utils;
using UnityEngine;

public class BaseRpc
{
    protected SocketAgent socketAgent;
    protected UdpClient udpClient;

    protected Dictionary<int, RpcRequest> dictRpcPack = new Dictionary<int, RpcRequest>();

    public BaseRpc(SocketAgent socketAgent)
    {
        this.socketAgent = socketAgent;
        SendProtocolVersion(ConstManager.protocolVersion);
    }

    public void SendProtocolVersion(int version)
    {
        this.socketAgent.Send(SendMessageFormat.KeyValue("protocolVersion", version.ToString()));
    }

    /// <summary>
    /// Ids that are not pending, including ones already answered, are ignored. The caller's
    /// RpcRequest keeps the result after removal.
    /// </summary>
    public void RpcResponse(int id, int code, object packData = null)
    {
        if (this.dictRpcPack.ContainsKey(id))
        {
            this.dictRpcPack[id].code = code;
            this.dictRpcPack[id].result = packData;
            this.dictRpcPack[id].isResult = true;
            this.dictRpcPack.Remove(id);
        }
    }

    protected RpcRequest CreateRpcRequest(Message msg)
    {
        var rpc = new RpcRequest();
        this.dictRpcPack.Add(rpc.id, rpc);
        rpc.content = SendMessageFormat.RpcPack(rpc.id, msg);
        return rpc;
    }
}

/*
 * Parses one incoming packet: a 48-bit timestamp, shifted by ConfigManager.pingMin, followed by
 * length-prefixed segments. The subclass's GetPackData decodes each segment's MessagePack.
 * Segments of type 'A' carry an RPC id and are answered through the shared rpc object. Every other
 * segment goes on to the subclass's PackHandle.
 */
using System;
using System.Collections.Generic;

//数据包处理基类
public abstract class BaseMessageHandler
{
    private Dictionary<char, int> count = new Dictionary<char, int>();
    private Int64 btime;
    protected BaseRpc rpc;

    public BaseMessageHandler(BaseRpc rpc)
    {
        this.rpc = rpc;
    }

    public void Handle(Message message)
    {
        Int64 time = (Int64)message.ReadUInt48();
        time += ConfigManager.pingMin;

        //循环读取数据包里的消息段
        while (message.HasContent())
        {
            if (Remaining(message) < 3)
            {
                break;
            }
            // A segment header is a 2-byte big-endian length and a type byte, and the length
            // counts that type byte. A notification with length 5 therefore carries 4 payload
            // bytes.
            UInt16 length = message.ReadUInt16();
            char type = (char)message.ReadByte();
            // A zero-length segment, or one longer than the bytes left, stops parsing of the rest
            // of the packet instead of throwing.
            if (length < 1 || length - 1 > Remaining(message))
            {
                break;
            }
            if (type == 'A')
            {
                // An 'A' segment holds the type byte, a 2-byte RPC id and an inner type byte, so
                // it needs at least 4. Length 6 leaves 2 payload bytes.
                if (length < 4)
                {
                    break;
                }
                //响应RPC消息
                int rpcPackId = message.ReadUInt16();
                type = (char)message.ReadByte();
                MessagePack messagePack = new MessagePack()
                {
                    type = type,
                    time = time,
                    rpcPackId = rpcPackId,
                    message = new Message(message.ReadBytes(length - 4))
                };
                // For RPC replies GetPackData must return a KeyValue whose key parses as an int,
                // or the cast or int.Parse throws.
                KeyValue result = (KeyValue)this.GetPackData(type, messagePack);
                rpc.RpcResponse(rpcPackId, int.Parse(result.key), result.value);
            }
            else
            {
                //通知消息
                MessagePack messagePack = new MessagePack()
                {
                    type = type,
                    time = time,
                    message = new Message(message.ReadBytes(length - 1))
                };
                object packData = this.GetPackData(type, messagePack);
                this.PackHandle(type, packData);
            }
        }
    }

    private static int Remaining(Message message)
    {
        return message.GetLength() - message.GetOffset();
    }

    //统计数据包数量
    private void AddCount(char type, int length)
    {
        if (!count.ContainsKey(type))
        {
            count.Add(type, 0);
        }
        count[type] += length;
    }

    //获取数据包主体类
    protected abstract object GetPackData(char type, MessagePack messagePack);

    //处理数据包
    protected abstract void PackHandle(char type, object packData);
}

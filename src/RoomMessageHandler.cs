/*
 * Handles room and queue messages. Only type 'k' is decoded, into a key/value pair. The key
 * selects a case: queueKey and roomInfo are parsed from JSON and raised as events, roomQueueBegin
 * and roomQueueFail call their callbacks, and debug or error values are logged. Other types and
 * keys are ignored after an error log or silently.
 */
using UnityEngine;
using System;

public class RoomMessageHandler : BaseMessageHandler
{
    public event Action<RecvQueueKey> OnRecvQueueKey;
    public event Action<GroupInfoStruct> OnRoomInfo;
    /// <summary>
    /// StartQueue and QueueFail are public delegate fields, not events, so outside code can replace
    /// or call them directly. Each is null-checked before use.
    /// </summary>
    public Action StartQueue;
    public Action QueueFail;
    public RoomMessageHandler(BaseRpc rpc) : base(rpc)
    {

    }

    /// <summary>
    /// Every letter except 'k' logs and returns null.
    /// </summary>
    protected override object GetPackData(char type, MessagePack messagePack)
    {
        object ret = null;
        switch (type)
        {
            case 'k':
                ret = RecvMessageFormat.HandleKeyValue(messagePack);
                break;
            default:
                Helps.Print("error");
                break;
        }
        return ret;
    }

    protected override void PackHandle(char type, object packData)
    {
        switch (type)
        {
            case 'k':
                HandleKeyValue((KeyValue)packData);
                break;
            default:
                Helps.Print("error");
                break;
        }
    }

    private void HandleKeyValue(KeyValue keyValue)
    {
        string key = keyValue.key;
        string value = keyValue.value;
        switch (key)
        {
            case "debug":
                Helps.Print(value);
                break;
            case "error":
                Helps.Print(value);
                break;
            // The raw value is logged before it is parsed. Parsing happens even when no listener
            // is attached.
            case "queueKey":
                Helps.Print("---------------queueKey:" + value);
                RecvQueueKey info = JSON.Parse<RecvQueueKey>(value);
                if (OnRecvQueueKey != null)
                    OnRecvQueueKey(info);
                break;
            case "roomInfo":
                GroupInfoStruct groupInfo = JSON.Parse<GroupInfoStruct>(value);
                if (OnRoomInfo != null)
                    OnRoomInfo(groupInfo);
                break;
            case "roomQueueBegin":
                if (StartQueue != null)
                {
                    Helps.Print("--------------------开始排队");
                    StartQueue();
                }
                break;
            case "roomQueueFail":
                if (QueueFail != null)
                {
                    Helps.Print("--------------------排队失败");
                    QueueFail();
                }
                break;

            default:
                break;
        }
    }
}

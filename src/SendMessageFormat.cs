/*
 * Builds outgoing packets. Each method starts an empty Message, writes a one-byte opcode, then the
 * payload, either binary fields or a JSON string from JSON.Stringify. RpcPack nests an already
 * built message behind its own opcode and id, and KeyValue writes key then value in the order
 * RecvMessageFormat.HandleKeyValue reads them.
 */
using SimpleFrame.Utils;

//发送消息格式
internal static class SendMessageFormat {
    //108
    public static Message SetWormId(uint wormId)
    {
        // SetWormId and NewWorm share the SendNewWorm JSON body and differ only in opcode, 108
        // versus 110.
        Message message = new Message(new byte[0]);
        {
            message.WriteByte(108);
            var o = new SendNewWorm();
            o.wormId = wormId;
            message.WriteString(JSON.Stringify(o));
        }
        return message;
    }

    //110
    public static Message NewWorm(uint wormId)
    {
        Message message = new Message(new byte[0]);
        {
            message.WriteByte(110);
            var o = new SendNewWorm();
            o.wormId = wormId;
            message.WriteString(JSON.Stringify(o));
        }
        return message;
    }

    //109
    public static Message NewPlayer(string nickname, string token, GameMode gameMode, int uid, string key, string mapId)
    {
        Message message = new Message(new byte[0]);
        {
            message.WriteByte(109);
            var o = new SendNewPlayer();
            o.name = nickname;
            o.token = token;
            o.gameMode = (byte)gameMode;
            o.uid = uid;
            o.key = key;
            o.mapId = mapId;
            // The player fields travel as one JSON string rather than as separate binary fields.
            message.WriteString(JSON.Stringify(o));
        }
        return message;
    }

    //114
    public static Message IsRushing(bool rushing)
    {
        Message message = new Message(new byte[0]);
        {
            message.WriteByte(114);
            {
                message.WriteByte((byte)(rushing ? 1 : 0));
            }
        }
        return message;
    }

    //115
    public static Message ChangeSight(ushort sightWidth, ushort sightHeight)
    {
        Message message = new Message(new byte[0]);
        {
            message.WriteByte(115);
            {
                message.WriteUInt16(sightWidth);
                message.WriteUInt16(sightHeight);
            }

        }
        return message;
    }

    //103
    public static Message Go(float d)
    {
        Message message = new Message(new byte[0]);
        {
            message.WriteByte(103);
            {
                // Direction is sent in hundredths and truncated: d = 1.579 gives 157.9, which is
                // written as 157. The decoders divide such values by 100.
                message.WriteUInt16((ushort)(d * 100));
            }

        }
        return message;
    }

    //103
    public static Message GoByUdp(int mapId, int uid, int frameNumber, float d)
    {
        Message message = new Message(new byte[0]);
        {
            // Same opcode as Go, but the payload is 13 bytes: 4 for the map id, 4 for the uid, 3
            // for the frame number and 2 for the direction.
            message.WriteByte(103);
            {
                message.WriteUInt32((uint)mapId);
                message.WriteUInt32((uint)uid);
                message.WriteUInt24((uint)frameNumber);
                message.WriteUInt16((ushort)(d * 100));
            }

        }
        return message;
    }

    //117
    public static Message UseItem(byte itemtypeId)
    {
        Message message = new Message(new byte[0]);
        {
            message.WriteByte(117);
            {
                message.WriteByte(itemtypeId);
            }
        }
        return message;
    }

    //112
    public static Message Ping()
    {
        Message message = new Message(new byte[0]);
        {
            message.WriteByte(112);
        }
        return message;
    }

    //119
    public static Message ObservedWorm(uint wormId)
    {
        Message message = new Message(new byte[0]);
        {
            message.WriteByte(119);
            {
                // The id is cut to its low 16 bits, matching the 16-bit worm ids the decoders
                // read.
                message.WriteUInt16((ushort)wormId);
            }
        }
        return message;
    }

    //107
    public static Message KeyValue(string key, string value = "")
    {
        Message message = new Message(new byte[0]);
        {
            message.WriteByte(107);
            message.WriteString(key);
            message.WriteString(value);
        }
        return message;
    }


    //通用rpc包封装
    public static Message RpcPack(int id, Message message)
    {
        Message msg = new Message(new byte[0]);
        {
            msg.WriteByte(97);
            {
                // The id is written as 16 bits, and RpcRequest ids stay within 1 to 65534, so the
                // cast keeps them intact. The inner message follows with its own opcode.
                msg.WriteUInt16((ushort)id);
                msg.WriteBytes(message.GetContent());
            }
        }
        return msg;
    }
}

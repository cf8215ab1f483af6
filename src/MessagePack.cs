/// <summary>
/// One segment of a server packet: its type letter, the packet time, the RPC id (replies only)
/// and the body. This is the project's own envelope, not the MessagePack serializer.
/// </summary>
public class MessagePack
{
    public char type;
    public long time;
    public int rpcPackId;
    public Message message;
}

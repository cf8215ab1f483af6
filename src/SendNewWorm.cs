/// <summary>
/// Carries a single unsigned 32-bit worm id to send.
/// </summary>
public struct SendNewWorm
{
	public uint wormId;//服务器分配的唯一虫子id
}

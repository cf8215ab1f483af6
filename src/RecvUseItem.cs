/// <summary>
/// Records an item use: id, item type and begin time.
/// </summary>
public struct RecvUseItem
{
	public uint id;
	public byte itemtypeId;
	public long beginTime;
}

/// <summary>
/// A placed field area with position, width, team, source unit and item type.
/// </summary>
public struct RecvField
{
	public uint id;
	public ushort x;
	public ushort y;
	public ushort width;
	public ushort teamId;
	//知道来自于谁的信息
	public uint fromUnitId;
	public byte itemtypeId;
	//从技能释放出去在界面上出现的时间
	public long beginTime;
	public long t;
}

/// <summary>
/// A flying object's position, width, team, item type and timestamp.
/// </summary>
public struct RecvFlyer
{
	public uint id;
	public float x;
	public float y;
	public ushort width;
	public float d;
	public long t;

	public byte teamId;
	public byte itemtypeId; 
}

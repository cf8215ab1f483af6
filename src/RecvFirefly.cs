/// <summary>
/// Firefly position, width, item type and time; rushing is nullable, so null differs from false.
/// </summary>
public struct RecvFirefly
{
	public uint id;
	public float x;
	public float y;
	public ushort width;
	public byte itemtypeId;
	public float d;
	public long t;
	public bool? rushing;
}

/// <summary>
/// A star with float position, plus byte hp and color, each limited to 0 to 255.
/// </summary>
public struct RecvStar
{
	public ushort id;
	public float x;
	public float y;
	public byte hp;
	public byte colorN;
}

/// <summary>
/// Color as three float channels: red, green and blue.
/// </summary>
public struct Rgb
{
	public float r;
	public float g;
	public float b;
}

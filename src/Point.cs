/// <summary>
/// A position on the map.
/// </summary>
public struct Point
{
    public float x;
    public float y;
}

/// <summary>
/// A path point with position, distance and timestamp.
/// </summary>
public struct WayPoint2
{
    public float x;
    public float y;
    public float dis;
    public long time;
}

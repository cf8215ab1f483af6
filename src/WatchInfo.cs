/// <summary>
/// Which worm is watched, whether it can be controlled, and until when.
/// </summary>
public struct WatchInfo
{
    public uint wormId;
    public bool canControl;
    public long endTime;
}

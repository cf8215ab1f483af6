/// <summary>
/// View contract: set sight from a vision value, optionally smoothed, and read the sight size.
/// </summary>
interface ViewInterface
{
    void SetSightByVision(ushort vision, bool smooth = true);
    ushort[] GetSightSize();
}

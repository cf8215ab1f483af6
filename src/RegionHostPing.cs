/// <summary>
/// A region's name and host together with an integer ping value.
/// </summary>
public class RegionHostPing  {
    public string region;
    public string host;
    public int ping;
}

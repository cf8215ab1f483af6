/// <summary>
/// Holds an info text together with an item-type id and a worm-type id.
/// </summary>
public class Match
{
    public string info;
    public int itemtypeId;
    public int wormtypeId;
}

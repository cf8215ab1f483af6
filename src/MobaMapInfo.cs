/// <summary>
/// Map snapshot for a MOBA match; the kill counts are the red and blue team totals.
/// </summary>
public class MobaMapInfo
{
    public Player[] players;
    public SimpleWorm[] wormHeros;
    public SimpleWorm[] wormSoldiers;
    public RecvBuilding[] buildings;
    public RecvFirefly[] fireflys;
    public ushort redKill;
    public ushort blueKill;
}

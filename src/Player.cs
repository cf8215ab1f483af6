/// <summary>
/// A player in a MOBA or TA snapshot. worm is set only while the player's hero is on the map.
/// </summary>
public struct Player
{
    public uint uid;
    public int xp;
    public string name;
    public ushort killInMoba;
    public ushort deathInMoba;
    public long nextBirthTime;
    public byte wormtypeId;
    public byte teamId;
    public SimpleWorm? worm;
}

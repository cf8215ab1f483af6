/// <summary>
/// Per-player moba stats: experience and its gain, kills, deaths, level, team, worm type, candy and
/// hp.
/// </summary>
public struct RecvPlayerMobaRecord
{
    public int uid;
    public string nickname; 
    public int xp;
	public int addXp; 
    public int kill; 
    public int death; 
	public int level;
	public int teamId; 
    public int wormtypeId; 
    public int candy; 
    public int killMax; 
    public int hp;
}

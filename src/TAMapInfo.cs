/// <summary>
/// Map snapshot holding arrays of players, hero worms and fireflies.
/// </summary>
public struct TAMapInfo
{
	public Player[] players;
	public SimpleWorm[] wormHeros;
	public RecvFirefly[] fireflys; 
}

/// <summary>
/// Map snapshot for a normal match: the leaderboard worms and the fireflies.
/// </summary>
public struct NormalMapInfo
{
    public SimpleWorm[] tops;
    public RecvFirefly[] fireflys;
}

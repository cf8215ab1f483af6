/// <summary>
/// Gains in experience and candy, plus a timed-match maximum score.
/// </summary>
public struct Settlement
{
    public int addXp;
    public int addCandy;
    public int timingMaxScore;
}

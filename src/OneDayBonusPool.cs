/// <summary>
/// One day of the bonus pool; max_uid is that day's winner (0 = none) and max_bonus the prize.
/// </summary>
[System.Serializable]
public struct OneDayBonusPool
{
    public int bonus;
    public int max_uid;
    public int max_bonus;
}

/// <summary>
/// The timed challenge's bonus pool; a day is null when the server has none.
/// </summary>
public struct BonusPool
{
    public OneDayBonusPool? bonusPool_today;
    public OneDayBonusPool? bonusPool_yesterday;
}

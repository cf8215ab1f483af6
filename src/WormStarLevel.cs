/// <summary>
/// level is an int, so the fractions in the note cannot be stored as written.
/// </summary>
public struct WormStarLevel
{
	public int level; //等级 0.25 0.5 0.75 1.0 
	public int birth_hp;//出生时的hp
	public int rebirth_per;//死亡时糖果上场比 little : middle : big
    public int shard_price_buy;
    public int shard_price_levelup;
}

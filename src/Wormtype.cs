/// <summary>
/// Worm type catalog row: race link, visibility and free flags as ints, star level, candy and
/// diamond prices with discount settings, r_speed, r_magnet, r_length and r_collision values, two
/// item links and Chinese details.
/// </summary>
public struct Wormtype
{
	public int id;
	public int wormrace_id;
	public int visible;
	public int free;
	public string name_zh;
	public string name_en;
	public int star_level;
	public int price;//价格
	public int gold_price;//低价购买钻石数
	public int exchange_number;//兑换后糖果数量
	public string head_url; 
	public string img_url;
	public string color;
	public float r_speed;
	public float r_magnet;
	public float r_length;
	public float r_collision;
	public string introduction;
	public int itemtype_1_id;//装备原始道具id
	public int itemtype_2_id;//装备再生道具id
    public int discount_gold_enable;//是否可以最低折扣购买
    public int discount_gold_price;//折后钻石数
    public int discount_gold_per;//新手虫原价糖果少，需要额外添加折扣比例
	public string values_url; 
	public WormtypeDetail details_cn; 
}

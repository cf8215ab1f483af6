/// <summary>
/// A resource type row: ids, localized names and introductions, sell price, and an int visibility
/// flag.
/// </summary>
public struct Resourcetypes
{
	public string strid; 
	public string type;
    public int type_id;  //1:candy 2:shard
	public string name_zh;
	public string name_en; 
	public string introduction_zh; 
	public string introduction_en; 
	public int sell_price; 
	public int visible; 
}

/// <summary>
/// A worm race with an id and Chinese and English names.
/// </summary>
public struct Wormrace
{
	public int id;
	public string name_zh; 
	public string name_en; 
}

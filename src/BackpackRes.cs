/// <summary>
/// One resource in the backpack: its strid (as in Resourcetypes) and how many the player has.
/// </summary>
public struct BackpackRes
{
    public string strid;
    public int number;
}

/// <summary>
/// One chest reward. name is "wormtype_&lt;id&gt;" or a resource strid. from is set only when a worm
/// the player already owns was turned into shards; its name is then that "wormtype_&lt;id&gt;".
/// </summary>
public class BoxAttachs
{
    public string name;
    public int number;
    public From from;
}

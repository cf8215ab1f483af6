/// <summary>
/// A plain record pairing a name string with an integer number.
/// </summary>
public class From
{
    public string name;
    public int number;

}

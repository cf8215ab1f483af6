/// <summary>
/// Describes a change as a type string, a float value and its ValueName.
/// </summary>
public class ValueChange
{
    public string type;
    public float value;
    public ValueName valueName;

}

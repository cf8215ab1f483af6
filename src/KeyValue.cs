/// <summary>
/// A string pair from a 'k' segment; in an RPC reply the key is the numeric result code.
/// </summary>
public struct KeyValue
{
    public string key;
    public string value;
}

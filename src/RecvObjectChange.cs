/// <summary>
/// Generic batch holding objects of type T, a list of ids and a delete time.
/// </summary>
public struct RecvObjectChange<T>
{
    public T[] objects;
	public uint[] ids; 
    public long deleteTime;
}

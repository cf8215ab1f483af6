/// <summary>
/// One effect applied from one unit to another, with stack count, begin, end and real end times.
/// </summary>
public struct RecvEffectInfo
{
    public uint id;
    public ushort toUnitId;
    public ushort fromUnitId;
    public byte itemtypeId;
    public byte itemtypeBuffId;
    public ushort width;
    public byte superposition;
    public long beginTime;
    public long endTime;
    public long realEndTime;
}

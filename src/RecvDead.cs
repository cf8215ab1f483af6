/// <summary>
/// Records one death: victim and killer ids, their object types, and a timestamp.
/// </summary>
public struct RecvDead
{
	public uint deadId;
	public uint killerId;
	public ObjectType deadType;
	public ObjectType killerType;
	public long time;
}

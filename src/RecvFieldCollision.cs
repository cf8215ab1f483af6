/// <summary>
/// Lists the worms and stars touching one field, flagged as buff or not.
/// </summary>
public struct RecvFieldCollision
{
	public bool isBuff;
	public uint id;
	public RecvWorm[] worms;
	public RecvStar[] stars;
}

/// <summary>
/// Pairs a numeric bonus id with its text content.
/// </summary>
public struct RecvBonusInfo
{
	public uint id;
	public string content;
}

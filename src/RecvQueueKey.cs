/// <summary>
/// Match ticket from the queue; pass key and addr on to the game gate.
/// </summary>
public struct RecvQueueKey
{
	public string addr;//地址
	public string udpAddr;
	public int teamId;//1,2,3...
	public string key;
	public string mapId;
	public GameMode gameMode;//example:1 means team
}

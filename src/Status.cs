/// <summary>
/// Fields mirror RecvQueueKey and carry the match ticket between scenes.
/// </summary>
public struct Status
{
    public int uid;
	public string key;//key from game gate server 网关进行匹配的key
	public string addr;//game gate address
	public string udpAddr; 
	public string mapId;
	public GameMode gameMode;//1:moba; 2:timingDM; 0:normal
	public int teamId; 
}

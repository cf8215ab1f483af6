/// <summary>
/// Player data to send: name, token, avatar, mode byte, uid, room, key, map and region.
/// </summary>
public struct SendNewPlayer
{
	public string name;
	public string token;
	public string avatar;
	public byte gameMode;
	public int uid;
	public string roomId;
	public string key;
	public string mapId;
	public string region;
}

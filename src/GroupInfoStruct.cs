/// <summary>
/// The "roomInfo" value from the gate: the room and its members, owner first.
/// </summary>
public struct GroupInfoStruct
{
    public RoomInfo roomInfo;
    public PlayerInfo[] playersInfo;

    /// <summary>
    /// gameMode is the server's number (1 Normal, 3 Moba, 4 TA).
    /// </summary>
    public struct RoomInfo
    {
        public string id;
        public int maxPlayers;
        public int gameMode;
    }

    public struct PlayerInfo
    {
        public int uid;
        public string name;
        public int level;
        public string avatar;
    }
}

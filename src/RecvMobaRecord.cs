/// <summary>
/// One moba match record with per-player data; team kills and winner are strings that need parsing,
/// while times are ints.
/// </summary>
public struct RecvMobaRecord
{
    public string id;
    public string time;
    public string team1_kill;
    public string team2_kill;
    public string team3_kill;
    public string winner;
    public int beginTime;
    public string table;
    public string primaryKey;
    public int gamemode;
    public RecvPlayerMobaRecord[] user_data;
    public int created_at;
}

/// <summary>
/// Field names match the server's worm record so a JSON mapper can fill them by name.
/// </summary>
public class worm{
    public int id;
    public int uid;
    public int wormtype_id;
    public string nickname;
    public int cost;
    public int growth_cost;
    public int hp;
    public int progress;
    public int today_feed;
    public int skin_id;
    public string created_at;
    public int client_level;
    public int client_level_up_xp;
}

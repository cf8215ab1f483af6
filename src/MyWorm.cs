/// <summary>
/// Field names match the server's worm record so a JSON mapper can fill them by name.
/// star_level is 1-based.
/// </summary>
public struct MyWorm{
    public int id;
    public int uid;
    public int wormtype_id;
    public int star_level;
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

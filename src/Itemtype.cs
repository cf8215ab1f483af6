using System.Collections.Generic;

/// <summary>
/// A skill (item) type from the config. tweenTime, duration and cd are in ms; param holds the
/// effect numbers by name (r_speed, enemy_r_length...).
/// </summary>
public struct Itemtype
{
    public int id;
    public string name_zh;
    public string introduction_zh;
    public string video_url;
    public int tweenTime;
    public int duration;
    public int cd;
    public Dictionary<string, double> param;
}

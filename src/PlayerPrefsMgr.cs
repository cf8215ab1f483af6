/*
 * Wraps Unity PlayerPrefs in static properties, each reading and writing one fixed key, with a
 * default where a missing key should not read as zero. Booleans are stored as 1 or 0, and no
 * property calls PlayerPrefs.Save. The key strings are what ties stored data to each property, so
 * renaming a key makes values saved under the old name unreachable.
 */
using UnityEngine;

class PlayerPrefsMgr
{

    public static void DeleteAll()
    {
        // Clears every key, including token and uid; afterwards the audio switches read as on and
        // MobaFirst, TAFirst and NormalFirst read as 1.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// jwt token
    /// </summary>
    public static string Token
    {
        get { return PlayerPrefs.GetString("token"); }
        set { PlayerPrefs.SetString("token", value); }
    }

    /// <summary>
    /// 用户uid
    /// </summary>
    public static int Uid
    {
        // A missing key reads as 0, GetInt's default when none is given.
        get { return PlayerPrefs.GetInt("uid"); }
        set { PlayerPrefs.SetInt("uid", value); }
    }

    /// <summary>
    /// 昵称
    /// </summary>
    public static string Nickname
    {
        get { return PlayerPrefs.GetString("nickname"); }
        set { PlayerPrefs.SetString("nickname", value); }
    }

 

    /// <summary>
    /// 是否已经查看新手说明
    /// </summary>
    public static int GuidanceStep
    {
        get { return PlayerPrefs.GetInt("guidanceStep", 0); }
        set { PlayerPrefs.SetInt("guidanceStep", value); }
    }

    /// <summary>
    /// 今日记录密钥
    /// </summary>
    public static string Today
    {
        get { return PlayerPrefs.GetString("today"); }
        set { PlayerPrefs.SetString("today", value); }
    }

    /// <summary>
    /// 语言
    /// </summary>
    public static string Language
    {
        get { return PlayerPrefs.GetString("language"); }
        set { PlayerPrefs.SetString("language", value); }
    }

    /// <summary>
    /// 设备ID
    /// </summary>
    public static string DeviceId
    {
        get { return PlayerPrefs.GetString("deviceid"); }
        set { PlayerPrefs.SetString("deviceid", value); }
    }

    /// <summary>
    /// 是否播放背景音效
    /// </summary>
    public static bool IsPlayBackAudio
    {
        // Only a stored 1 means on; a missing key counts as 1, and 0 or any other number counts as
        // off. AudioMgr checks this flag before starting music.
        get { return PlayerPrefs.GetInt("isPlayBackAudio", 1) == 1; }
        set { PlayerPrefs.SetInt("isPlayBackAudio", value ? 1 : 0); }
    }

    /// <summary>
    /// 是否播放游戏音效
    /// </summary>
    public static bool IsPlayGameAudio
    {
        // AudioMgr checks this before creating any effect source, so a stored 0 makes every
        // PlaySound call return null.
        get { return PlayerPrefs.GetInt("isPlayGameAudio", 1) == 1; }
        set { PlayerPrefs.SetInt("isPlayGameAudio", value ? 1 : 0); }
    }



    /// <summary>
    /// 游戏说明
    /// </summary>
    public static int MobaFirst
    {
        // MobaFirst, TAFirst and NormalFirst default to 1 when unset, while SjFirst and
        // IsPlayGameArrow below give no default and read 0.
        get { return PlayerPrefs.GetInt("mobaFirst",1); }
        set { PlayerPrefs.SetInt("mobaFirst", value); }
    }
    /// <summary>
    /// 游戏说明
    /// </summary>
    public static int TAFirst
    {
        get { return PlayerPrefs.GetInt("taFirst",1); }
        set { PlayerPrefs.SetInt("taFirst", value); }
    }
    /// <summary>
    /// 游戏说明
    /// </summary>
    public static int NormalFirst
    {
        get { return PlayerPrefs.GetInt("normalFirst",1); }
        set { PlayerPrefs.SetInt("normalFirst", value); }
    }

    /// <summary>
    /// 游戏说明
    /// </summary>
    public static int SjFirst
    {
        get { return PlayerPrefs.GetInt("sjFirst"); }
        set { PlayerPrefs.SetInt("sjFirst", value); }
    }

    /// <summary>
    /// 是否显示排行记录提示
    /// </summary>
    public static int IsPlayGameRecord
    {
        get { return PlayerPrefs.GetInt("isPlayGameRecord", 0); }
        set { PlayerPrefs.SetInt("isPlayGameRecord", value); }
    }

    /// <summary>
    /// 游戏箭头动画
    /// </summary>
    public static int IsPlayGameArrow
    {
        get { return PlayerPrefs.GetInt("IsPlayGameArrow"); }
        set { PlayerPrefs.SetInt("IsPlayGameArrow", value); }
    }

    /// <summary>
    /// 渠道名
    /// </summary>
    public static string ChannelName
    {
        // Uses a fixed channel string when nothing is stored.
        get { return PlayerPrefs.GetString("channelName", "CH1021"); }
        set { PlayerPrefs.SetString("channelName", value); }
    }

    /// <summary>
    /// 网络协议类型 0: websocket 1: tcp
    /// </summary>
    public static int Protocal
    {
        get { return PlayerPrefs.GetInt("protocal", 0); }
        set { PlayerPrefs.SetInt("protocal", value); }
    }

    /// <summary>
    /// 地区
    /// </summary>
    public static string Region
    {
        get { return PlayerPrefs.GetString("region", string.Empty); }
        set { PlayerPrefs.SetString("region", value); }
    }
}

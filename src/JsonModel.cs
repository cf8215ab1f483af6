/*
 * Plain data classes for item types, a user profile with per-mode statistics, a rank list and worm
 * types, each next to an integer code. Member names keep the lower-case, underscored form of the
 * data they hold. Nested classes group related records. Only RankUser derives from LitJson's
 * JsonData. The classes hold no logic, so checks or conversions of these values are done
 * elsewhere.
 */
using System.Collections.Generic;
using LitJson;


public class ToolsModel
{
    /// <summary>
    /// An integer code that comes with the item type list; nothing here reads it.
    /// </summary>
    public int code { get; set; }
    public List<Itemtype> itemtypes { get; set; }
    public class Itemtype
    {
        public int id { get; set; }
        /// <summary>
        /// visible is an int rather than a bool, so its value is kept as it comes.
        /// </summary>
        public int visible { get; set; }
        public string name_zh { get; set; }
        public string name_en { get; set; }
        public string introduction { get; set; }
        /// <summary>
        /// Each item keeps two separate prices, price and gold_price.
        /// </summary>
        public int price { get; set; }
        public int gold_price { get; set; }
        public string img_url { get; set; }
        public string class_name { get; set; }
        /// <summary>
        /// Nested parameters: duration is an int, while r1 and r2 are doubles.
        /// </summary>
        public ItemtypeParam param { get; set; }
    }

    public class ItemtypeParam
    {
        public int duration { get; set; }

        public double r1 { get; set; }

        public double r2 { get; set; }
    }
}

/// <summary>
/// Besides its typed properties, an instance is itself a LitJson JsonData and so also has
/// JsonData's untyped content.
/// </summary>
public class RankUser : JsonData
{
    public int code { get; set; }
    /// <summary>
    /// Each element is a full UserModel.User record.
    /// </summary>
    public List<UserModel.User> userCount { get; set; }
}

public class UserModel
{
    public int code { get; set; }
    /// <summary>
    /// The single user record is held under the property named userr.
    /// </summary>
    public User userr { get; set; }

    public class User
    {
        /// <summary>
        /// Statistics record linked to a User through innerUser; the counters are grouped by mode
        /// prefix (normal, ta, timing, moba) and by period (all, month, week, day).
        /// </summary>
        public class user_count
        {
            public int level { get; set; }
            public int xp { get; set; }
            public int balance { get; set; }
            public int gold_balance { get; set; }
            public int worm_count { get; set; }
            public int universal_shard { get; set; }
            public int uid { get; set; }
            public int play_count { get; set; }
            public int invite_count { get; set; }
            public int candy_sum { get; set; }
            public int score_sum { get; set; }
            public int kill_sum { get; set; }
            public int day_kill_sum { get; set; }
            public int day_candy_sum { get; set; }
            public int day_candy_limit { get; set; }
            public int life_kill_max { get; set; }
            public int day_mission_count { get; set; }
            public int normal_all_score_max { get; set; }
            public int normal_all_kill_max { get; set; }
            public int normal_month_score_max { get; set; }
            public int normal_month_kill_max { get; set; }
            public int normal_week_score_max { get; set; }
            public int normal_week_kill_max { get; set; }
            public int normal_day_score_max { get; set; }
            public int normal_day_kill_max { get; set; }
            public int normal_all_champion_count { get; set; }
            public int normal_all_play_count { get; set; }
            public int normal_day_play_count { get; set; }
            public int normal_week_champion_count { get; set; }
            public int normal_month_champion_count { get; set; }
            public int ta_all_play_count { get; set; }
            public int ta_all_win_count { get; set; }
            public int ta_day_win_count { get; set; }
            public int ta_week_win_count { get; set; }
            public int ta_month_win_count { get; set; }
            public int timing_all_score_max { get; set; }
            public int timing_all_kill_max { get; set; }
            public int timing_month_score_max { get; set; }
            public int timing_month_kill_max { get; set; }
            public int timing_week_score_max { get; set; }
            public int timing_week_kill_max { get; set; }
            public int timing_day_score_max { get; set; }
            public int timing_day_kill_max { get; set; }
            public int timing_all_champion_count { get; set; }
            public int timing_day_play_count { get; set; }
            public int moba_all_play_count { get; set; }
            public int moba_all_win_count { get; set; }
            public int moba_all_kill_sum { get; set; }
            public int moba_all_death_sum { get; set; }
            public int moba_day_win_count { get; set; }
            public int moba_week_win_count { get; set; }
            public int moba_month_win_count { get; set; }
            public int worm_all_buy_count { get; set; }
            public int worm_all_levelup_count { get; set; }
            public int worm_day_levelup_count { get; set; }
            public int worm_level_max { get; set; }
            public int month_signin_count { get; set; }
            /// <summary>
            /// These dates are plain strings; nothing in these classes parses them.
            /// </summary>
            public string signin_last_day { get; set; }
            public string created_at { get; set; }
            public int user_level { get; set; }
            /// <summary>
            /// day_diamondtocandy_count and signs are public fields, not properties like the rest,
            /// so a mapper that reads only properties would skip them.
            /// </summary>
            public int day_diamondtocandy_count;
            public List<string> signs;
        }
        public int uid { get; set; }
        public string nickname { get; set; }
        public string avatar { get; set; }
        public string created_at { get; set; }
        public string realname { get; set; }
        public string national_id { get; set; }
        public int realname_checked { get; set; }
        /// <summary>
        /// realname_checked and is_guest are ints, not bools.
        /// </summary>
        public int is_guest { get; set; }
        public int invite_code { get; set; }
        /// <summary>
        /// level, xp, balance, gold_balance and worm_count appear both on User and inside
        /// user_count, and these classes do nothing to keep the copies in step.
        /// </summary>
        public user_count innerUser { get; set; }
        public int user_agreement { get; set; }
        public int level { get; set; }
        public int xp { get; set; }
        public int balance { get; set; }
        public int gold_balance { get; set; }
        public int worm_count { get; set; }
    }
}


public class WormModel
{
    /// <summary>
    /// Skin parts are separate integer lists for body, head and tail.
    /// </summary>
    public class Skin
    {
        public List<int> body { get; set; }
        public List<int> head { get; set; }
        public List<int> tail { get; set; }
    }
    public int code { get; set; }
    public List<WormType> wormtypes { get; set; }
    public class WormType
    {
        public int id { get; set; }
        public int visible { get; set; }
        /// <summary>
        /// free, like visible, is an int.
        /// </summary>
        public int free { get; set; }
        public string name_zh { get; set; }
        public string name_en { get; set; }
        public int price { get; set; }
        public int gold_price { get; set; }
        public string head_url { get; set; }
        public string img_url { get; set; }
        public string class_name { get; set; }
        public int colorN { get; set; }
        public Skin skin { get; set; }
        /// <summary>
        /// The r_ values are floats, unlike the doubles in ItemtypeParam.
        /// </summary>
        public float r_speed { get; set; }
        public float r_magnet { get; set; }
        public float r_length { get; set; }
        public float r_collision { get; set; }
    }
}

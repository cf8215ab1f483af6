// The game server stand-in: the in-memory state of its REST side (accounts, worms, backpacks,
// mails, notices, feedback, cash bills, bonus pool) and the rules that change a user. The REST
// routes hold the state's lock while they run; the match side reaches users through the Func
// fields that the constructor sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
    /// <summary>An attachment, a price or a chest prize: a currency, resource strid or "wormtype_&lt;id&gt;", and a number.</summary>
    public class Att
    {
        public string name;
        public int number;
        /// <summary>Set on a chest prize that was a worm the user already had, turned into its shards.</summary>
        public Att from;
        public Att(string name, int number) { this.name = name; this.number = number; }
    }

    public class Worm
    {
        public int id, uid, wormtype_id, star_level, hp, progress, today_feed, skin_id, client_level, cost, growth_cost, client_level_up_xp;
        public string nickname = "", created_at;
    }

    public class Mail
    {
        public int id, uid, read, receive;
        public string title, from_name, content, created_at;
        public Att[] attachments;
    }

    public class User
    {
        public int uid, realname_checked, is_guest, invite_code, user_agreement, xp, balance, gold_balance, invitedBy;
        public string nickname, avatar = "", created_at, realname = "", national_id = "", email, password, deviceId, token, channel;
        public string signin_last_day = "", rolled;
        /// <summary>The user_count counters, by their names in src JsonModel.</summary>
        public Dictionary<string, int> count = ServerState.CounterNames.ToDictionary(k => k, k => 0);
        public List<string> signs = new List<string>();
        public Dictionary<string, int> resources = new Dictionary<string, int>();
        public HashSet<int> skins = new HashSet<int>();
        /// <summary>mission id → the period (day, month or "all") it was claimed in.</summary>
        public Dictionary<int, string> done = new Dictionary<int, string>();
        public TimeShopPage page;
    }

    /// <summary>src notice; img (and an activity's content, the link it opens) are paths under the API's base URL.</summary>
    public record Notice(int id, string sence, string title, string content, string img, int visible, int isnew, string created_at);

    public class TimeShopPage
    {
        public DateTime expires;
        public List<int> ids = new List<int>(), bought = new List<int>();
    }

    public partial class ServerState
    {
        public static readonly string[] CounterNames = ("universal_shard play_count invite_count candy_sum score_sum kill_sum day_kill_sum day_candy_sum " +
            "day_candy_limit life_kill_max day_mission_count day_diamondtocandy_count normal_all_score_max normal_all_kill_max normal_month_score_max " +
            "normal_month_kill_max normal_week_score_max normal_week_kill_max normal_day_score_max normal_day_kill_max normal_all_champion_count " +
            "normal_all_play_count normal_day_play_count normal_week_champion_count normal_month_champion_count ta_all_play_count ta_all_win_count " +
            "ta_day_win_count ta_week_win_count ta_month_win_count timing_all_score_max timing_all_kill_max timing_month_score_max timing_month_kill_max " +
            "timing_week_score_max timing_week_kill_max timing_day_score_max timing_day_kill_max timing_all_champion_count timing_day_play_count " +
            "moba_all_play_count moba_all_win_count moba_all_kill_sum moba_all_death_sum moba_day_win_count moba_week_win_count moba_month_win_count " +
            "worm_all_buy_count worm_all_levelup_count worm_day_levelup_count worm_level_max month_signin_count").Split(' ');

        public readonly Dictionary<int, User> Users = new Dictionary<int, User>();
        public readonly Dictionary<string, User> Tokens = new Dictionary<string, User>();
        public readonly Dictionary<int, Worm> Worms = new Dictionary<int, Worm>();
        public readonly List<Mail> Mails = new List<Mail>();
        public readonly List<Notice> Notices = new List<Notice>();
        public readonly List<string> Feedbacks = new List<string>();
        /// <summary>e-mail → the code sent to it (printed to stderr, as there is no mail here).</summary>
        public readonly Dictionary<string, string> VerifyCodes = new Dictionary<string, string>();
        /// <summary>verifyCodeToken → e-mail.</summary>
        public readonly Dictionary<string, string> ResetTokens = new Dictionary<string, string>();
        /// <summary>day → bonus, max_uid, max_bonus of the timed challenge.</summary>
        public readonly Dictionary<string, int[]> BonusPools = new Dictionary<string, int[]>();
        public readonly List<object> CashBills = new List<object>();
        /// <summary>Forced-update version sent in the config (env GAME_FORCED_UPDATE_VERSION; "0.0.0" never forces).</summary>
        public string ForcedUpdateVersion = Environment.GetEnvironmentVariable("GAME_FORCED_UPDATE_VERSION") ?? "0.0.0";
        /// <summary>The MOBA switch sent in the config (env GAME_MOBA_ENABLE; "0" shows the MOBA waiting panel).</summary>
        public string MobaEnable = Environment.GetEnvironmentVariable("GAME_MOBA_ENABLE") ?? "1";
        public readonly Random Rand = new Random();
        int lastUid = 10000, lastId;

        public static string Today => DateTime.Now.ToString("yyyy-MM-dd");
        public static string Now => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        public int NextId() => ++lastId;

        public ServerState()
        {
            string[] notices = { "announcement|服务器维护公告|今晚 2:00-4:00 停服维护。", "announcement|新英雄上线|幽灵虫已加入英雄商店。", "activity|周末双倍糖果|/notices" };
            foreach (string n in notices)
            {
                string[] f = n.Split('|');
                int id = Notices.Count + 1;
                Notices.Add(new Notice(id, f[0], f[1], f[2], "/images/notice_" + id + ".png", 1, 1, Now));
            }
            UserName = uid => Locked(() => Users.TryGetValue(uid, out User u) ? u.nickname : "player" + uid);
            UserLevel = uid => Locked(() => Users.TryGetValue(uid, out User u) ? Level(u) : 1);
            UserWormType = (uid, wormId) => Locked(() => (Worms.TryGetValue((int)wormId, out Worm w) && w.uid == uid ? w
                : Worms.Values.FirstOrDefault(x => x.uid == uid))?.wormtype_id ?? 1);
            CreditUser = (p, mode, won, xp, candy) => Locked(() =>
            {
                if (!Users.TryGetValue(p.Uid, out User u)) return xp;
                Roll(u);
                u.xp += xp;
                u.balance += candy;
                // The counters of every match and those of the match's mode (Mode 1..4), each by what its name counts;
                // the timed challenge's day plays are counted when it is paid for.
                string[] modes = { "normal_", "timing_", "moba_", "ta_" };
                foreach (string k in CounterNames.Where(k => k.StartsWith(modes[mode - 1]) || !modes.Any(k.StartsWith)))
                {
                    int v = k.Contains("score_") ? p.BestHp : k.Contains("kill_") ? p.Kills : k.EndsWith("death_sum") ? p.Deaths : k.EndsWith("candy_sum") ? candy
                        : k.EndsWith("play_count") && k != "timing_day_play_count" || won && (k.EndsWith("win_count") || k.EndsWith("champion_count")) ? 1 : 0;
                    u.count[k] = k.EndsWith("_max") ? Math.Max(u.count[k], v) : u.count[k] + v;
                }
                return u.xp;
            });
        }

        T Locked<T>(Func<T> f) { lock (this) return f(); }

        /// <summary>The client's curve (LevelSlider.XpToLevel): floor((xp/1.1)^(1/2.8)), at least 1.</summary>
        public static int Level(User u) => Math.Max(1, (int)Math.Floor((float)Math.Pow(u.xp / 1.1f, 1 / 2.8f)));

        public User NewUser(string email, string password, string deviceId, string channel)
        {
            User u = new User { uid = ++lastUid, email = email, password = password, deviceId = deviceId, channel = channel, is_guest = email == null ? 1 : 0,
                created_at = Now, token = Guid.NewGuid().ToString("N"), balance = 5000, gold_balance = 300 };
            u.nickname = "虫虫" + u.uid;
            u.count["day_candy_limit"] = 10000;
            u.resources["shard_worm_2"] = 5;
            Users[u.uid] = u;
            Tokens[u.token] = u;
            AddMail(u, "欢迎来到虫虫世界", "欢迎加入！送你一些糖果，快去召唤英雄吧。", new Att("candy", 1000));
            AddMail(u, "新手礼包", "新手礼包：糖果和钻石。", new Att("candy", 500), new Att("diamond", 50));
            AddMail(u, "比赛规则", "每局比赛吃得越多，排名越高。");
            return u;
        }

        public void AddMail(User u, string title, string content, params Att[] attachments)
        {
            Mails.Add(new Mail { id = NextId(), uid = u.uid, title = title, content = content, from_name = "系统", created_at = Now, attachments = attachments });
        }

        public Worm AddWorm(User u, int wormtypeId)
        {
            WormType t = RestData.WormTypes.First(x => x.id == wormtypeId);
            Worm w = new Worm { id = NextId(), uid = u.uid, wormtype_id = t.id, star_level = t.star_level, hp = RestData.StarLevels[t.star_level - 1].birth_hp,
                skin_id = RestData.Skins.First(s => s.wormtype_id == t.id && s.free).id, created_at = Now };
            Worms[w.id] = w;
            return w;
        }

        public List<Worm> WormsOf(User u) => Worms.Values.Where(w => w.uid == u.uid).OrderBy(w => w.id).ToList();

        /// <summary>Resets the day counters on a new day, and the week and month ones on a new week or month.</summary>
        public void Roll(User u)
        {
            DateTime now = DateTime.Now, last = u.rolled == null ? now : DateTime.Parse(u.rolled);
            if (u.rolled == Today) return;
            bool week = ISOWeek.GetWeekOfYear(last) != ISOWeek.GetWeekOfYear(now) || (now - last).TotalDays >= 7;
            bool month = last.Month != now.Month || last.Year != now.Year;
            foreach (string k in CounterNames)
            {
                if (k != "day_candy_limit" && (k.Contains("day_") || week && k.Contains("week") || month && k.Contains("month"))) u.count[k] = 0;
            }
            foreach (Worm w in WormsOf(u)) w.today_feed = 0;
            u.rolled = Today;
        }

        /// <summary>The value a mission's param_name names: the level, a tutorial sign (1 when done) or a counter.</summary>
        public static int Value(User u, string name)
        {
            if (name == "user_level") return Level(u);
            if (name.StartsWith("signs_")) return u.signs.Contains(name.Substring(6)) ? 1 : 0;
            return u.count.TryGetValue(name, out int v) ? v : 0;
        }

        public static string Period(string range) => range == "day" ? Today : range == "month" ? Today.Substring(0, 7) : "all";

        public static bool Done(User u, MissionDef m) => u.done.TryGetValue(m.id, out string p) && p == Period(m.range);

        public void Give(User u, string name, int n)
        {
            switch (name)
            {
                case "candy": u.balance += n; break;
                case "diamond": u.gold_balance += n; break;
                case "xp": u.xp += n; break;
                case "universal_shard": u.count[name] += n; break;
                default:
                    if (name.StartsWith("wormtype_")) AddWorm(u, int.Parse(name.Substring(9)));
                    else u.resources[name] = u.resources.GetValueOrDefault(name) + n;
                    break;
            }
        }

        public static int Have(User u, string name) => name == "candy" ? u.balance : name == "diamond" ? u.gold_balance
            : name == "universal_shard" ? u.count[name] : u.resources.GetValueOrDefault(name);

        /// <summary>Takes every price, or nothing and returns the refusal when one is short.</summary>
        public object Charge(User u, params Att[] prices)
        {
            foreach (Att p in prices)
            {
                if (Have(u, p.name) < p.number) return Rest.Err(p.name == "candy" ? 1003 : p.name == "diamond" ? 1004 : 1016, p.name == "candy" ? "糖果不足！" : p.name == "diamond" ? "钻石不足！" : "碎片不足！");
            }
            foreach (Att p in prices) Give(u, p.name, -p.number);
            return null;
        }

        /// <summary>Takes shards of strid, the user's own first and universal ones for the rest.</summary>
        public object ChargeShards(User u, string strid, int cost)
        {
            int own = Math.Min(u.resources.GetValueOrDefault(strid), cost);
            return Charge(u, new Att(strid, own), new Att("universal_shard", cost - own));
        }

        /// <summary>The "user" object of src JsonToObject: the profile and its user_count.</summary>
        public Dictionary<string, object> UserJson(User u)
        {
            Dictionary<string, object> c = u.count.ToDictionary(k => k.Key, k => (object)k.Value);
            c["uid"] = u.uid;
            c["level"] = c["user_level"] = Level(u);
            c["signs"] = u.signs;
            c["signin_last_day"] = u.signin_last_day;
            c["created_at"] = u.created_at;
            return new Dictionary<string, object>
            {
                ["uid"] = u.uid, ["nickname"] = u.nickname, ["avatar"] = u.avatar, ["created_at"] = u.created_at, ["realname"] = u.realname,
                ["national_id"] = u.national_id, ["realname_checked"] = u.realname_checked, ["is_guest"] = u.is_guest, ["invite_code"] = u.invite_code,
                ["user_agreement"] = u.user_agreement, ["level"] = Level(u), ["xp"] = u.xp, ["balance"] = u.balance, ["gold_balance"] = u.gold_balance,
                ["worm_count"] = WormsOf(u).Count, ["user_count"] = c,
            };
        }
    }
}

// The game server stand-in: the game's catalogue, served as `/game/configs` and used by the REST
// rules: five worm types with their skins and shards, the item types that src's ItemManager and
// BuffManager know, star levels, missions, commodities and in-app purchases. Field names are the
// ones src's config structs (Wormtype, Skin, Resourcetypes, Mission, ...) read.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class StarLevel { public int level, birth_hp, rebirth_per, shard_price_buy, shard_price_levelup; }

    public class WormType
    {
        public int id, wormrace_id, visible = 1, free, star_level, price, gold_price, exchange_number, itemtype_1_id, itemtype_2_id;
        public int discount_gold_enable, discount_gold_price, discount_gold_per;
        public string name_zh, name_en, head_url = "", img_url = "", color = "", introduction, values_url = "";
        public float r_speed, r_magnet, r_length, r_collision;
        public object details_cn;
    }

    public class SkinDef
    {
        public int id, colorN, wormtype_id, price, gold_price, exchange_number, visible = 1;
        public bool free;
        public string name_zh, name_en;
        public object content, eye;
    }

    public class ResType { public string strid, type, name_zh, name_en, introduction_zh, introduction_en; public int type_id, sell_price = 10, visible = 1; }

    public class Commodity { public int id, param; public string type; public Att[] pay_attachments, attachments; }

    public class MissionDef { public int id, param_value, display = 1, before_id; public string param_name, range, title, content; public Att[] attachments; }

    public static class RestData
    {
        static readonly int[] Hp = { 10, 50, 100, 200, 400 };

        /// <summary>Star 1..5; an entry's shard_price_levelup is the price of reaching it.</summary>
        public static readonly StarLevel[] StarLevels = Enumerable.Range(1, 5).Select(l => new StarLevel
            { level = l, birth_hp = Hp[l - 1], rebirth_per = 10 * l, shard_price_buy = 10 << (l - 1), shard_price_levelup = l == 1 ? 0 : 10 << (l - 2) }).ToArray();

        public static readonly WormType[] WormTypes =
        {
            W(1, 1, "蘑菇虫", "Mushroom", 1, 1, 7, 1f, 1f, 1f, 1f),
            W(2, 2, "火焰虫", "Fire", 1, 2, 4, 1.1f, 0.9f, 1f, 1f),
            W(3, 3, "闪电虫", "Thunder", 2, 17, 25, 1.2f, 1f, 0.9f, 0.9f),
            W(4, 1, "幽灵虫", "Ghost", 3, 29, 205, 0.9f, 1.2f, 1.1f, 1.1f),
            W(5, 3, "冰霜虫", "Frost", 2, 4, 7, 1f, 1.1f, 1.2f, 0.9f),
        };

        static WormType W(int id, int race, string zh, string en, int star, int item1, int item2, float speed, float magnet, float length, float collision)
        {
            int[] others = { id % 4 + 1, (id + 1) % 4 + 1 };
            return new WormType
            {
                id = id, wormrace_id = race, name_zh = zh, name_en = en, star_level = star, itemtype_1_id = item1, itemtype_2_id = item2, introduction = zh + "，" + en + "。",
                r_speed = speed, r_magnet = magnet, r_length = length, r_collision = collision, price = 1000 * star, gold_price = 100 * star, exchange_number = 10 << (star - 1),
                details_cn = new { tips = zh + "擅长用技能抢夺糖果。", features = zh + "的特点。", match = others.Select(o => new { info = "与" + o + "号英雄配合", itemtypeId = item1, wormtypeId = o }) },
            };
        }

        /// <summary>Each worm type has a free skin (id*100+1) and one for sale (id*100+2), for diamonds or its shards.</summary>
        public static readonly SkinDef[] Skins = WormTypes.SelectMany(t => new[] { 1, 2 }.Select(k => new SkinDef
        {
            id = t.id * 100 + k, wormtype_id = t.id, colorN = (t.id * 2 + k) % 12, free = k == 1, gold_price = k == 1 ? 0 : 100, exchange_number = k == 1 ? 0 : 20,
            name_zh = t.name_zh + (k == 1 ? "" : "·金"), name_en = t.name_en + (k == 1 ? "" : "_gold"),
            content = new { head = new[] { t.id }, body = new[] { t.id, (t.id - 1) % 4 + 5 }, tail = new[] { k == 1 ? 0 : (t.id - 1) % 4 + 5 } },
            eye = new { enable = 1, src = "eye_" + t.id, r = 0.3, x = 0.25, y = 0.2 },
        })).ToArray();

        public static readonly ResType[] Resources = WormTypes.Select(t => new ResType { strid = "shard_worm_" + t.id, type = "shard_wormtype", type_id = t.id, name_zh = t.name_zh + "碎片", name_en = t.name_en + "_shard" })
            .Concat(Skins.Where(s => !s.free).Select(s => new ResType { strid = "shard_skin_" + s.id, type = "shard_skin", type_id = s.id, name_zh = s.name_zh + "碎片", name_en = s.name_en + "_shard" }))
            .Select(r => { r.introduction_zh = "收集" + r.name_zh + "可解锁或升级。"; r.introduction_en = r.name_en; return r; }).ToArray();

        /// <summary>Ten diamond→candy offers (param = exchanges already made today) and one shard good per worm type.</summary>
        public static readonly Commodity[] Commodities = Enumerable.Range(0, 10)
            .Select(i => new Commodity { id = i + 1, type = "diamond_to_candy", param = i, pay_attachments = new[] { new Att("diamond", 10 + 5 * i) }, attachments = new[] { new Att("candy", 1000) } })
            .Concat(WormTypes.Select(t => new Commodity { id = 100 + t.id, type = "shard_wormtype", pay_attachments = new[] { new Att("diamond", 20) }, attachments = new[] { new Att("shard_worm_" + t.id, 5) } }))
            .ToArray();

        public static readonly MissionDef[] Missions = new[]
        {
            M(1, "day", "day_kill_sum", 10, "每日击杀", "今日击杀 10 条虫子", new Att("candy", 500)),
            M(2, "day", "normal_day_play_count", 3, "每日比赛", "今日参加 3 场比赛", new Att("candy", 300), new Att("diamond", 10)),
            M(3, "day", "day_candy_sum", 1000, "每日糖果", "今日获得 1000 糖果", new Att("diamond", 5)),
            M(11, "all", "kill_sum", 50, "初露锋芒", "累计击杀 50 条虫子", new Att("universal_shard", 10)),
            M(12, "all", "kill_sum", 200, "身经百战", "累计击杀 200 条虫子", new Att("universal_shard", 30)),
            M(13, "all", "user_level", 5, "成长", "等级达到 5 级", new Att("diamond", 50)),
            M(14, "all", "worm_all_buy_count", 1, "召唤英雄", "召唤 1 只英雄", new Att("candy", 1000)),
            M(21, "all", "signs_firstLogin", 1, "新手补给", "首次登录", new Att("universal_shard", 10)),
            M(22, "all", "signs_firstFight", 1, "第一场战斗", "完成第一场战斗", new Att("universal_shard", 20)),
            M(23, "all", "signs_firstBuyWorm", 1, "第一只英雄", "召唤第一只英雄", new Att("candy", 500)),
            M(24, "all", "signs_firstLevelUpWorm", 1, "第一次升星", "第一次升星", new Att("candy", 500)),
        }.Concat(Enumerable.Range(1, 7).Select(d => M(30 + d, "month", "month_signin_count", d, "签到第" + d + "天", "本月签到 " + d + " 天",
            d == 7 ? new Att("universal_shard", 10) : new Att("candy", 200 * d)))).ToArray();

        static MissionDef M(int id, string range, string param, int value, string title, string content, params Att[] attachments)
        {
            var m = new MissionDef { id = id, range = range, param_name = param, param_value = value, title = title, content = content, attachments = attachments };
            m.display = param.StartsWith("signs_") ? 0 : 1;
            m.before_id = id == 12 ? 11 : 0;
            return m;
        }

        /// <summary>price (yuan) → diamonds.</summary>
        public static readonly (float price, int diamonds)[] Purchases = { (6, 60), (30, 320), (98, 1100) };

        static readonly (int id, string zh, int tween, int duration, int cd, string key, double value)[] Items =
        {
            (1, "加速", 300, 5000, 15000, "r_speed", 1.5), (2, "坍缩", 300, 3000, 20000, "r_length", 0.8), (4, "缩球", 300, 5000, 20000, "r_width", 0.8),
            (7, "磁铁", 300, 8000, 20000, "r_width", 2), (17, "鹰眼", 300, 8000, 25000, "r_width", 1.5), (25, "奖励", 0, 5000, 30000, "damage", 0),
            (29, "夺取", 300, 5000, 30000, "damage_rate", 0.2), (205, "宠物", 300, 10000, 30000, "r_length", 1.2),
        };

        public static Dictionary<string, string> RConfigs(ServerState st, string baseUrl) => new Dictionary<string, string>
        {
            ["userAgreementUrl"] = baseUrl + "/agreement", ["fireflyRushSpeed"] = "1.5", ["fireflySpeed"] = "150", ["fireflyTurnSpeed"] = "3",
            ["intervalTime"] = st.TickMs.ToString(), ["nodegapR"] = "0.5", ["nodesR1"] = "0.5", ["nodesR2"] = "50", ["nodesR3"] = "0.5", ["nodeMax"] = "200",
            ["wormsMin"] = "10", ["r_collision"] = "1", ["r_length"] = "1", ["r_magnet"] = "1", ["r_speed"] = "1", ["r_userLevel"] = "0.5", ["r_wormLevel"] = "1",
            ["resVersion"] = "1", ["rushSpeed"] = "2", ["rushTweenTime"] = "300", ["speedBase"] = "200", ["speedMax"] = "300", ["timingPrice"] = "3000",
            ["timingTime"] = "600", ["visionBase"] = "1000", ["visionMax"] = "2000", ["forcedUpdateVersionIOS"] = st.ForcedUpdateVersion,
            ["forcedUpdateVersionAndroid"] = st.ForcedUpdateVersion, ["widthR1"] = "10", ["widthR2"] = "0.5", ["worldHeightNormal"] = "4000",
            ["worldWidthNormal"] = "4000", ["worldHeightMoba"] = "3000", ["worldWidthMoba"] = "3000",
            ["serverGate"] = "[\"ws://127.0.0.1:" + st.Port + "/gate\"]", ["serverGameIp"] = "[\"127.0.0.1\"]",
            ["serverGameRegion"] = "[{\"region\":\"本地\",\"host\":\"127.0.0.1\",\"ping\":0}]", ["mobaEnable"] = st.MobaEnable, ["allConfigVersion"] = "1",
            ["androidVersionFileName"] = "version_android.json", ["iOSVersionFileName"] = "version_ios.json", ["updateUrlIOS"] = baseUrl + "/download",
            ["updateUrlAndroid"] = baseUrl + "/download", ["assetBundlePath"] = baseUrl + "/assets/", ["realnameCheckLevel"] = "1",
            ["inviterBonus"] = "500", ["inviteeBonus"] = "1000", ["itemlock_0"] = "0", ["itemlock_1"] = "0", ["inviterBonusLimit"] = "10",
            ["chestAdvDiamondPrice_1"] = "100", ["chestAdvDiamondPrice_10"] = "900", ["chestNormalCandyPrice_1"] = "1000", ["chestNormalCandyPrice_10"] = "9000",
            ["refreshTimeShopDiamondPrice"] = "20",
        };

        public static int Config(ServerState st, string key) => int.Parse(RConfigs(st, "")[key]);

        public static object Configs(ServerState st, string baseUrl) => new
        {
            rConfigs = RConfigs(st, baseUrl),
            wormStarLevels = StarLevels,
            missions = Missions,
            resourcetypes = Resources,
            commodities = Commodities,
            wormTextures = Enumerable.Range(1, 8).Select(i => new { id = i, src = "worm_texture_" + i, colorN = i }),
            wormtypes = WormTypes,
            skins = Skins,
            wormraces = new[] { "蘑菇族", "火焰族", "雷电族" }.Select((n, i) => new { id = i + 1, name_zh = n, name_en = "race" + (i + 1) }),
            itemtypes = Items.Select(i => new { i.id, name_zh = i.zh, introduction_zh = i.zh + "技能", video_url = "", tweenTime = i.tween, i.duration, i.cd,
                param = new Dictionary<string, double> { [i.key] = i.value } }),
            inAppPurchases = Purchases.Select(p => new { ios_identifier = "diamond_" + p.diamonds, p.price, image_url = baseUrl + "/images/diamond_" + p.diamonds + ".png",
                attachments = new[] { new Att("diamond", p.diamonds) }, ios_formattedPrice = "" }),
        };
    }
}

// The game server stand-in: the REST routes of worms (unlock and star-up with shards, skins, the
// farm's food), the backpack (sell, compound into universal shards), chests and the time shop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Rest
    {
        /// <summary>The farm's daily feeding limit per worm.</summary>
        const int FeedLimit = 30000;

        Worm MyWorm(User u, int id) => st.Worms.TryGetValue(id, out Worm w) && w.uid == u.uid ? w : null;

        /// <summary>The user's time-shop page: four shard goods, drawn again when it expires or is refreshed.</summary>
        TimeShopPage Page(User u, bool renew)
        {
            if (renew || u.page == null || u.page.expires <= DateTime.Now)
            {
                u.page = new TimeShopPage { expires = DateTime.Now.AddHours(6),
                    ids = RestData.Commodities.Where(c => c.type == "shard_wormtype").OrderBy(c => st.Rand.Next()).Take(4).Select(c => c.id).ToList() };
            }
            return u.page;
        }

        /// <summary>One chest prize: rarely a worm (its shards if the user has it), else worm or skin shards.</summary>
        Att Draw(User u, bool adv)
        {
            WormType[] types = RestData.WormTypes.Where(t => t.visible == 1).ToArray();
            ResType[] skinShards = RestData.Resources.Where(x => x.type == "shard_skin").ToArray();
            WormType t = types[st.Rand.Next(types.Length)];
            int roll = st.Rand.Next(100);
            if (roll >= 70) return new Att(skinShards[st.Rand.Next(skinShards.Length)].strid, 1 + st.Rand.Next(3));
            if (roll >= (adv ? 20 : 5)) return new Att("shard_worm_" + t.id, 1 + st.Rand.Next(adv ? 10 : 5));
            Att worm = new Att("wormtype_" + t.id, 1);
            return st.WormsOf(u).Any(w => w.wormtype_id == t.id) ? new Att("shard_worm_" + t.id, RestData.StarLevels[t.star_level - 1].shard_price_buy) { from = worm } : worm;
        }

        void Shop()
        {
            Mine("GET", "/users/{uid:int}/worms", (r, u) => new { code = 200, worms = st.WormsOf(u) });
            Mine("POST", "/worms", (r, u) =>
            {
                WormType t = RestData.WormTypes.FirstOrDefault(x => x.id == r.I("wormtype_id") && x.visible == 1);
                if (t == null) return Err(1032, "英雄不存在！");
                if (st.WormsOf(u).Any(w => w.wormtype_id == t.id)) return Err(1017, "已经拥有该英雄！");
                object refused = st.ChargeShards(u, "shard_worm_" + t.id, RestData.StarLevels[t.star_level - 1].shard_price_buy);
                if (refused != null) return refused;
                u.count["worm_all_buy_count"]++;
                u.count["worm_level_max"] = Math.Max(u.count["worm_level_max"], t.star_level);
                return new { code = 200, worm = st.AddWorm(u, t.id) };
            });
            Mine("PUT", "/worms/{id:int}", (r, u) =>
            {
                Worm w = MyWorm(u, r.I("id"));
                if (w == null) return Err(1033, "没有这只虫子！");
                if (w.star_level >= RestData.StarLevels.Length) return Err(1018, "已经是最高星级！");
                object refused = st.ChargeShards(u, "shard_worm_" + w.wormtype_id, RestData.StarLevels[w.star_level].shard_price_levelup);
                if (refused != null) return refused;
                w.star_level++;
                w.hp = Math.Max(w.hp, RestData.StarLevels[w.star_level - 1].birth_hp);
                foreach (string k in new[] { "worm_all_levelup_count", "worm_day_levelup_count" }) u.count[k]++;
                u.count["worm_level_max"] = Math.Max(u.count["worm_level_max"], w.star_level);
                return new { code = 200, worm = w };
            });
            Mine("PUT", "/worms/{id:int}/skin", (r, u) =>
            {
                Worm w = MyWorm(u, r.I("id"));
                SkinDef s = RestData.Skins.FirstOrDefault(x => x.id == r.I("skin_id"));
                if (w == null) return Err(1033, "没有这只虫子！");
                if (s == null || s.wormtype_id != w.wormtype_id) return Err(1034, "这个皮肤不属于该英雄！");
                if (!s.free && !u.skins.Contains(s.id)) return Err(1035, "还没有这个皮肤！");
                w.skin_id = s.id;
                return Done;
            });
            // The farm: candy eaten by a worm, up to the day's limit, fills its progress; each full bar is 1 hp.
            Mine("POST", "/users/{uid:int}/worms/{id:int}/food", (r, u) =>
            {
                Worm w = MyWorm(u, r.I("id"));
                if (w == null) return Err(1033, "没有这只虫子！");
                int amount = Math.Clamp(r.I("amount"), 0, Math.Min(FeedLimit - w.today_feed, u.balance));
                u.balance -= amount;
                w.today_feed += amount;
                w.progress += amount;
                for (int need; w.progress > (need = (int)(300 * Math.Pow(w.hp, 0.7))); w.hp++) w.progress -= need;
                return new { code = 200, worm = w };
            });
            Mine("GET", "/users/{uid:int}/skins", (r, u) => new { code = 200, ids = u.skins });
            Mine("POST", "/users/{uid:int}/skins", (r, u) =>
            {
                SkinDef s = RestData.Skins.FirstOrDefault(x => x.id == r.I("skin_id") && !x.free);
                if (s == null) return Err(1034, "皮肤不存在！");
                if (u.skins.Contains(s.id)) return Err(1036, "已经拥有这个皮肤！");
                object refused = st.Charge(u, r.S("type") == "shard" ? new Att("shard_skin_" + s.id, s.exchange_number) : new Att("diamond", s.gold_price));
                if (refused != null) return refused;
                u.skins.Add(s.id);
                return Done;
            });
            Mine("GET", "/users/{uid:int}/resources", (r, u) => new { code = 200, resources = u.resources.Where(x => x.Value > 0).Select(x => new { strid = x.Key, number = x.Value }) });
            // Sell number of strid for its sell_price in candy each.
            Mine("PUT", "/users/{uid:int}/resources", (r, u) =>
            {
                ResType t = RestData.Resources.FirstOrDefault(x => x.strid == r.S("strid"));
                int n = r.I("number");
                if (t == null || n <= 0) return Err(1037, "参数错误！");
                object refused = st.Charge(u, new Att(t.strid, n));
                if (refused != null) return refused;
                u.balance += n * t.sell_price;
                return Done;
            });
            // Ten shards of strid make one universal shard; number is the count made.
            Mine("POST", "/users/{uid:int}/universalShard", (r, u) =>
            {
                ResType t = RestData.Resources.FirstOrDefault(x => x.strid == r.S("strid"));
                int n = r.I("number");
                if (t == null || n <= 0) return Err(1037, "参数错误！");
                object refused = st.Charge(u, new Att(t.strid, 10 * n));
                if (refused != null) return refused;
                u.count["universal_shard"] += n;
                return Done;
            });
            Mine("POST", "/users/{uid:int}/chest", (r, u) =>
            {
                string type = r.S("type");
                int n = r.I("number");
                if (type != "normal" && type != "adv" || n != 1 && n != 10) return Err(1037, "参数错误！");
                bool adv = type == "adv";
                object refused = st.Charge(u, adv ? new Att("diamond", Config("chestAdvDiamondPrice_" + n)) : new Att("candy", Config("chestNormalCandyPrice_" + n)));
                if (refused != null) return refused;
                List<Att> prizes = new List<Att>();
                for (int i = 0; i < n; i++)
                {
                    Att prize = Draw(u, adv);
                    st.Give(u, prize.name, prize.number);
                    prizes.Add(prize);
                }
                return new { code = 200, attachments = prizes };
            });
            Mine("GET", "/users/{uid:int}/timeShop", (r, u) =>
            {
                TimeShopPage p = Page(u, false);
                return new { code = 200, commodities = p.ids.Select(id => RestData.Commodities.First(c => c.id == id)), purchasedIds = p.bought,
                    expireTimeLeft = (int)(p.expires - DateTime.Now).TotalSeconds };
            });
            Mine("POST", "/users/{uid:int}/timeShopPage", (r, u) =>
            {
                object refused = st.Charge(u, new Att("diamond", Config("refreshTimeShopDiamondPrice")));
                if (refused != null) return refused;
                Page(u, true);
                return Done;
            });
            // A time-shop good (once per page), or the diamond→candy offer for today's exchange count.
            Mine("POST", "/users/{uid:int}/buyTimeShopCommodity", (r, u) =>
            {
                Commodity c = RestData.Commodities.FirstOrDefault(x => x.id == r.I("commodity_id"));
                bool exchange = c != null && c.type == "diamond_to_candy";
                TimeShopPage p = Page(u, false);
                if (c == null || !exchange && !p.ids.Contains(c.id)) return Err(1019, "商品不存在！");
                if (exchange && c.param != u.count["day_diamondtocandy_count"]) return Err(1038, "今日兑换次数已用完！");
                if (!exchange && p.bought.Contains(c.id)) return Err(1039, "已经购买过这个商品！");
                object refused = st.Charge(u, c.pay_attachments);
                if (refused != null) return refused;
                foreach (Att a in c.attachments) st.Give(u, a.name, a.number);
                if (exchange) u.count["day_diamondtocandy_count"]++;
                else p.bought.Add(c.id);
                return Done;
            });
        }
    }
}

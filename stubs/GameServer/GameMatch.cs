// Stands in for one match on the game's game server: the world (worms, food stars, fireflies, MOBA
// buildings, the fields and flyers that bots cast), its tick, and the packets of src/RecvMessageFormat.cs
// that tell each player what is near. Positions and growth are computed here; bots fill the teams. Lock
// the match while using it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    public sealed class GamePlayer
    {
        public int Uid, TeamId, WormType, Kills, Deaths, BestHp, Watch;
        public string Name, Key;
        public bool Bot;
        public uint WormId;
        public WsPeer Peer;
        public GameWorm Worm;
        public long NextBirth;
        public float SightW = 1200, SightH = 1200, Cx, Cy;
        /// <summary>What this player's client holds, so that only changes are sent.</summary>
        public HashSet<int> Worms = new HashSet<int>(), Stars = new HashSet<int>(), Flies = new HashSet<int>(), Buildings = new HashSet<int>(), Fields = new HashSet<int>(), Flyers = new HashSet<int>();
        public Pkt Out;
    }

    public sealed class GameWorm
    {
        public int Id, Hp = 100, BuffId;
        public byte BuffItem;
        public long BuffBegin, BuffEnd;
        public GamePlayer Owner;
        public float D, TargetD;
        public bool Rushing;
        public List<float[]> Body = new List<float[]>();
        public float X => Body[0][0];
        public float Y => Body[0][1];
        public float Width => Math.Min(40f, 14 + Hp / 200f);
        public float Gap => Width * 0.45f;
        public int Nodes => Math.Min(250, 10 + Hp / 20);
    }

    /// <summary>A star (Hp, Kind = colour), firefly (Kind = item type) or building (Kind = building type).</summary>
    public sealed class GameThing
    {
        public int Id, Hp, Kind, Team;
        public float X, Y, D;
    }

    /// <summary>What a worm casts at another: a field (a circle that sits still or follows its target) or a flyer (flies on from the caster).</summary>
    public sealed class GameCast
    {
        public int Id, Team, From, Width;
        public byte Item;
        public bool Flyer;
        public float X, Y, D, Speed;
        public long Begin, End;
        public GameWorm Follow;
    }

    public sealed class GameMatch
    {
        // ObjectType and BuildingType numbers as the client's enums declare them.
        const byte Star = 0, Firefly = 1, Worm = 2, Border = 5, DefenseTower = 1, SoulTower = 2;
        const float Speed = 150, TurnSpeed = 4, FlySpeed = 60;
        const int Vision = 1000, BotUid = 900000000;
        static int lastMapId;
        // What bots cast at their nearest enemy, in turn: item type (as the client's effects know it), flyer, a field that
        // follows the target (else it sits where the target was), width, speed, lifetime in ms.
        static readonly (byte Item, bool Flyer, bool Follow, int Width, float Speed, int Ms)[] Casts =
        {
            (9, false, false, 300, 0, 5000),   // black hole
            (24, false, true, 250, 0, 4000),   // silence
            (19, true, false, 80, 400, 3000),  // fire arrow
        };

        readonly ServerState state;
        readonly Random rnd = new Random();
        readonly int teamCount, teamSize, starCount;
        readonly List<GamePlayer> players = new List<GamePlayer>();
        readonly Dictionary<int, GameWorm> worms = new Dictionary<int, GameWorm>();
        readonly Dictionary<int, GameThing> stars = new Dictionary<int, GameThing>(), flies = new Dictionary<int, GameThing>(), buildings = new Dictionary<int, GameThing>();
        readonly Dictionary<int, GameCast> casts = new Dictionary<int, GameCast>();
        int lastId, lastBuff, lastCast, tick;
        bool over;

        public readonly string MapId = Interlocked.Increment(ref lastMapId).ToString();
        public readonly byte Mode;
        public readonly int W, H;
        public readonly uint TaWinScore;
        public long Begin, End;
        bool Moba => Mode == 3;
        bool TA => Mode == 4;

        public GameMatch(ServerState state, byte mode, int teamCount, int teamSize)
        {
            this.state = state;
            Mode = mode;
            this.teamCount = teamCount;
            this.teamSize = teamSize;
            W = Moba ? 4000 : 3000;
            H = Moba ? 2400 : 3000;
            TaWinScore = TA ? 3000u : 0;
            starCount = W * H / 22500;
        }

        public GamePlayer AddPlayer(int uid, string name, int teamId, bool bot)
        {
            var p = new GamePlayer { Uid = uid, Name = name, TeamId = teamId, Bot = bot, Key = bot ? null : Guid.NewGuid().ToString("N") };
            p.WormType = bot ? players.Where(x => !x.Bot).Select(x => x.WormType).DefaultIfEmpty(1).First() : state.UserWormType(uid, 0);
            players.Add(p);
            return p;
        }

        public GamePlayer Ticket(string key) { return players.FirstOrDefault(p => !p.Bot && p.Key == key); }

        /// <summary>Fills the teams with bots, lays out the map and starts the tick.</summary>
        public void Start()
        {
            lock (this)
            {
                int n = 0;
                if (Moba || TA)
                    for (int t = 1; t <= teamCount; t++)
                        while (players.Count(p => p.TeamId == t) < teamSize) AddPlayer(BotUid + ++n, "Bot" + n, t, true);
                else
                    while (players.Count < 6) AddPlayer(BotUid + ++n, "Bot" + n, teamCount + n, true);
                while (stars.Count < starCount) AddStar(rnd.Next(50, W - 50), rnd.Next(50, H - 50), rnd.Next(1, 4));
                for (int i = 0; i < 12; i++) flies[NewId()] = new GameThing { Id = lastId, X = rnd.Next(200, W - 200), Y = rnd.Next(200, H - 200), D = (float)(rnd.NextDouble() * Math.PI * 2), Kind = rnd.Next(1, 11) };
                if (Moba)
                    for (int t = 1; t <= 2; t++)
                    {
                        AddBuilding(t == 1 ? 250 : W - 250, H / 2, t, SoulTower);
                        AddBuilding(t == 1 ? 900 : W - 900, H / 2 - 500, t, DefenseTower);
                        AddBuilding(t == 1 ? 900 : W - 900, H / 2 + 500, t, DefenseTower);
                    }
                foreach (GamePlayer p in players.Where(p => p.Bot)) Spawn(p);
                Begin = Pkt.Now;
                End = Begin + state.MatchSeconds * 1000L;
                state.Matches[MapId] = this;
            }
            _ = Run();
        }

        async Task Run()
        {
            while (!over)
            {
                await Task.Delay(state.TickMs);
                lock (this) if (!over) Step();
            }
        }

        int NewId()
        {
            do lastId = lastId % 65000 + 1;
            while (worms.ContainsKey(lastId) || stars.ContainsKey(lastId) || flies.ContainsKey(lastId) || buildings.ContainsKey(lastId) || casts.ContainsKey(lastId));
            return lastId;
        }

        void AddStar(float x, float y, int hp) { stars[NewId()] = new GameThing { Id = lastId, X = x, Y = y, Hp = hp, Kind = rnd.Next(1, 12) }; }
        void AddBuilding(float x, float y, int team, byte type) { buildings[NewId()] = new GameThing { Id = lastId, X = x, Y = y, Team = team, Kind = type, Hp = 1000 }; }

        static float Norm(float a) { a %= (float)(Math.PI * 2); return a < 0 ? a + (float)(Math.PI * 2) : a; }
        static float Dist(float x1, float y1, float x2, float y2) { return (float)Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)); }
        static float Toward(float x1, float y1, float x2, float y2) { return Norm((float)Math.Atan2(y2 - y1, x2 - x1)); }

        /// <summary>Writes to every connected player (for whom `who` holds) now, or into this tick's packet.</summary>
        void ToAll(Action<Pkt> write, Func<GamePlayer, bool> who = null)
        {
            foreach (GamePlayer p in players)
            {
                if (p.Peer == null || (who != null && !who(p))) continue;
                if (p.Out != null) write(p.Out);
                else
                {
                    var pk = new Pkt(Pkt.Now);
                    write(pk);
                    p.Peer.Send(pk);
                }
            }
        }

        void Spawn(GamePlayer p)
        {
            var w = new GameWorm { Id = NewId(), Owner = p };
            float x = Moba ? (p.TeamId == 1 ? rnd.Next(300, 800) : rnd.Next(W - 800, W - 300)) : rnd.Next(400, W - 400);
            float y = Moba ? rnd.Next(H / 2 - 400, H / 2 + 400) : rnd.Next(400, H - 400);
            w.D = w.TargetD = Toward(x, y, W / 2, H / 2);
            for (int i = 0; i < w.Nodes; i++) w.Body.Add(new[] { x - (float)Math.Cos(w.D) * w.Gap * i, y - (float)Math.Sin(w.D) * w.Gap * i });
            worms[w.Id] = w;
            p.Worm = w;
            p.Watch = w.Id;
        }

        void Step()
        {
            long now = Pkt.Now;
            float dt = state.TickMs / 1000f;
            tick++;
            if (now >= End) { Finish(); return; }
            foreach (GamePlayer p in players) if (p.Peer != null) p.Out = new Pkt(now);
            foreach (GamePlayer p in players.Where(p => p.Bot))
            {
                if (p.Worm == null) { if (now >= p.NextBirth) Spawn(p); }
                else Steer(p.Worm);
            }
            foreach (GameWorm w in worms.Values) Move(w, dt);
            int every = Math.Max(1, 3000 / state.TickMs);
            foreach (GameWorm w in worms.Values.Where(w => w.Owner.Bot && tick % every == w.Id % every).ToList()) Cast(w, now);
            foreach (GameCast c in casts.Values.ToList())
            {
                if (c.Follow != null) { c.X = c.Follow.X; c.Y = c.Follow.Y; }
                c.X += (float)Math.Cos(c.D) * c.Speed * dt;
                c.Y += (float)Math.Sin(c.D) * c.Speed * dt;
                if (now >= c.End || (c.Follow != null && !worms.ContainsKey(c.Follow.Id)) || c.X < 0 || c.Y < 0 || c.X > W || c.Y > H) casts.Remove(c.Id);
            }
            foreach (GameThing f in flies.Values)
            {
                if (tick % 30 == f.Id % 30) f.D = Norm(f.D + (float)(rnd.NextDouble() - 0.5) * 2);
                if (f.X < 100 || f.X > W - 100 || f.Y < 100 || f.Y > H - 100) f.D = Toward(f.X, f.Y, W / 2, H / 2);
                f.X += (float)Math.Cos(f.D) * FlySpeed * dt;
                f.Y += (float)Math.Sin(f.D) * FlySpeed * dt;
            }
            foreach (GameWorm w in worms.Values.ToList())
            {
                if (w.X < 0 || w.Y < 0 || w.X > W || w.Y > H) { Kill(w, null, now); continue; }
                GameWorm hit = worms.Values.FirstOrDefault(o => o.Owner.TeamId != w.Owner.TeamId && o.Body.Skip(1).Any(b => Dist(b[0], b[1], w.X, w.Y) < (o.Width + w.Width) / 2));
                if (hit != null) { Kill(w, hit, now); continue; }
                float r = w.Width / 2 + 20;
                foreach (GameThing s in stars.Values.Where(s => Dist(s.X, s.Y, w.X, w.Y) < r).ToList())
                {
                    ToAll(pk => pk.Seg('e').U16(s.Id).U16(w.Id).U8(Star), p => p.Stars.Contains(s.Id));
                    stars.Remove(s.Id);
                    w.Hp += s.Hp;
                }
                foreach (GameThing f in flies.Values.Where(f => Dist(f.X, f.Y, w.X, w.Y) < r + 10).ToList())
                {
                    ToAll(pk => pk.Seg('e').U16(f.Id).U16(w.Id).U8(Firefly), p => p.Flies.Contains(f.Id));
                    flies.Remove(f.Id);
                    w.Hp += 20;
                    flies[NewId()] = new GameThing { Id = lastId, X = rnd.Next(200, W - 200), Y = rnd.Next(200, H - 200), D = f.D, Kind = f.Kind };
                }
                w.Owner.BestHp = Math.Max(w.Owner.BestHp, w.Hp);
                if (w.BuffId != 0 && now >= w.BuffEnd)
                {
                    int id = w.BuffId;
                    ToAll(pk => pk.Seg('m').U32(id).U16(w.Id));
                    w.BuffId = 0;
                }
            }
            while (stars.Count < starCount) AddStar(rnd.Next(50, W - 50), rnd.Next(50, H - 50), rnd.Next(1, 4));
            foreach (GamePlayer p in players.Where(p => p.Out != null))
            {
                Sync(p, p.Out, tick % 10 == 0);
                p.Peer.Send(p.Out);
                p.Out = null;
            }
            if (TA && Enumerable.Range(1, teamCount).Any(t => TeamHp(t) >= TaWinScore)) Finish();
        }

        /// <summary>Bots keep off the border and go for the nearest star.</summary>
        void Steer(GameWorm w)
        {
            if (w.X < 300 || w.Y < 300 || w.X > W - 300 || w.Y > H - 300) { w.TargetD = Toward(w.X, w.Y, W / 2, H / 2); return; }
            GameThing s = stars.Values.Where(s => Math.Abs(s.X - w.X) < 400 && Math.Abs(s.Y - w.Y) < 400).OrderBy(s => Dist(s.X, s.Y, w.X, w.Y)).FirstOrDefault();
            if (s != null) w.TargetD = Toward(w.X, w.Y, s.X, s.Y);
            else if (tick % 20 == 0) w.TargetD = Norm(w.TargetD + (float)(rnd.NextDouble() - 0.5) * 2);
        }

        /// <summary>The caster's next cast at its nearest enemy: a flyer heads for it, a field follows it or lies where it is.</summary>
        void Cast(GameWorm w, long now)
        {
            GameWorm t = worms.Values.Where(o => o.Owner.TeamId != w.Owner.TeamId).OrderBy(o => Dist(o.X, o.Y, w.X, w.Y)).FirstOrDefault();
            if (t == null) return;
            var k = Casts[lastCast++ % Casts.Length];
            casts[NewId()] = new GameCast
            {
                Id = lastId, Team = w.Owner.TeamId, From = w.Id, Width = k.Width, Item = k.Item, Flyer = k.Flyer, Speed = k.Speed, Begin = now, End = now + k.Ms,
                X = k.Flyer ? w.X : t.X, Y = k.Flyer ? w.Y : t.Y, D = Toward(w.X, w.Y, t.X, t.Y), Follow = k.Follow ? t : null,
            };
        }

        /// <summary>Turns the head toward the heading at the turn speed, moves it and pulls the body after it.</summary>
        void Move(GameWorm w, float dt)
        {
            float diff = Norm(w.TargetD - w.D + (float)Math.PI) - (float)Math.PI;
            w.D = Norm(w.D + Math.Clamp(diff, -TurnSpeed * dt, TurnSpeed * dt));
            bool rush = w.Rushing && w.Hp > 60;
            if (rush) w.Hp--;
            float v = Speed * (rush ? 2 : 1) * (w.BuffId != 0 ? 1.5f : 1) * dt, gap = w.Gap;
            w.Body[0] = new[] { w.X + (float)Math.Cos(w.D) * v, w.Y + (float)Math.Sin(w.D) * v };
            for (int i = 1; i < w.Body.Count; i++)
            {
                float[] a = w.Body[i - 1], b = w.Body[i];
                float d = Dist(a[0], a[1], b[0], b[1]);
                if (d > gap) w.Body[i] = new[] { a[0] + (b[0] - a[0]) / d * gap, a[1] + (b[1] - a[1]) / d * gap };
            }
            while (w.Body.Count < w.Nodes) w.Body.Add((float[])w.Body[^1].Clone());
            while (w.Body.Count > w.Nodes) w.Body.RemoveAt(w.Body.Count - 1);
        }

        /// <summary>A worm dies on the border or on another team's body; it leaves stars along its body.</summary>
        void Kill(GameWorm w, GameWorm killer, long now)
        {
            worms.Remove(w.Id);
            GamePlayer p = w.Owner;
            p.Worm = null;
            p.Deaths++;
            p.NextBirth = now + (p.Bot ? 3000 : 5000);
            if (killer != null) killer.Owner.Kills++;
            for (int i = 0; i < w.Body.Count; i += 3) AddStar(w.Body[i][0], w.Body[i][1], 3);
            GamePlayer k = killer?.Owner;
            ToAll(pk => pk.Seg('d').U32(w.Id).U32(killer?.Id ?? 0).U8(Worm).U8(killer != null ? Worm : Border));
            // The kill feed ('z') is a MOBA panel in the client (SetCharcterDeadBg keeps its queue in MOBA only).
            if (Moba) ToAll(pk => pk.Seg('z').U8(Worm).Str(p.Name).U8(p.WormType).U8(p.TeamId)
                .U8(k != null ? Worm : Border).Str(k?.Name ?? "").U8(k?.WormType ?? 0).U8(k?.TeamId ?? 0)
                .U8(0).U16(Math.Clamp((int)w.X, 0, W)).U16(Math.Clamp((int)w.Y, 0, H)));
        }

        bool Near(GamePlayer p, float x, float y) { return Math.Abs(x - p.Cx) <= p.SightW / 2 + 200 && Math.Abs(y - p.Cy) <= p.SightH / 2 + 200; }
        int TeamHp(int team) { return players.Where(p => p.TeamId == team).Sum(p => p.Worm?.Hp ?? 0); }

        /// <summary>Brings one player's client up to date: worms and buildings (all), stars, fireflies, fields and flyers in sight, positions, and now and then the map info of the mode.</summary>
        void Sync(GamePlayer p, Pkt pk, bool info)
        {
            GameWorm seen = worms.GetValueOrDefault(p.Watch) ?? p.Worm;
            if (seen != null) { p.Cx = seen.X; p.Cy = seen.Y; }
            List<GameWorm> addW = worms.Values.Where(w => !p.Worms.Contains(w.Id)).ToList();
            List<int> delW = p.Worms.Where(id => !worms.ContainsKey(id)).ToList();
            if (addW.Count + delW.Count > 0)
            {
                pk.Seg('i').U8(addW.Count);
                foreach (GameWorm w in addW) WriteWorm(pk, w);
                pk.U8(delW.Count);
                foreach (int id in delW) pk.U16(id);
                p.Worms.UnionWith(addW.Select(w => w.Id));
                p.Worms.ExceptWith(delW);
            }
            List<GameThing> add = stars.Values.Where(s => !p.Stars.Contains(s.Id) && Near(p, s.X, s.Y)).ToList();
            List<int> del = p.Stars.Where(id => !stars.TryGetValue(id, out GameThing s) || !Near(p, s.X, s.Y)).ToList();
            if (add.Count + del.Count > 0)
            {
                pk.Seg('s').U16(add.Count);
                foreach (GameThing s in add) pk.U16(s.Id).U16((int)s.X).U16((int)s.Y).U8(s.Hp).U8(s.Kind);
                pk.U16(del.Count);
                foreach (int id in del) pk.U16(id);
                p.Stars.UnionWith(add.Select(s => s.Id));
                p.Stars.ExceptWith(del);
            }
            add = flies.Values.Where(f => !p.Flies.Contains(f.Id) && Near(p, f.X, f.Y)).ToList();
            del = p.Flies.Where(id => !flies.TryGetValue(id, out GameThing f) || !Near(p, f.X, f.Y)).ToList();
            if (add.Count + del.Count > 0)
            {
                pk.Seg('q').U16(add.Count);
                foreach (GameThing f in add) pk.U32(f.Id).U16((int)f.X).U16((int)f.Y).U16(20).U8(f.Kind).U16((int)(f.D * 100)).U8(0);
                pk.U8(del.Count);
                foreach (int id in del) pk.U32(id);
                p.Flies.UnionWith(add.Select(f => f.Id));
                p.Flies.ExceptWith(del);
            }
            add = buildings.Values.Where(b => !p.Buildings.Contains(b.Id)).ToList();
            if (add.Count > 0)
            {
                pk.Seg('j').U16(add.Count);
                foreach (GameThing b in add) pk.U32(b.Id).U16((int)b.X).U16((int)b.Y).U16(80).U16(b.Team).U24(1000).U24(b.Hp).U16(300).U8(b.Kind).U8(0);
                pk.U8(0);
                p.Buildings.UnionWith(add.Select(b => b.Id));
            }
            foreach (int id in p.Worms)
            {
                GameWorm w = worms[id];
                pk.Seg('p').U16(w.Id).Pos(w.X).Pos(w.Y).U16(0x13F).U24(w.Hp).U8(w.Rushing && w.Hp > 60 ? 1 : 0).U8(w.Owner.Kills)
                    .U16((int)(w.Gap * 10)).U8(w.Body.Count).U16((int)(w.Width * 10)).U8((int)(w.TargetD / (Math.PI * 2) * 255));
            }
            foreach (bool flyer in new[] { false, true })
            {
                HashSet<int> held = flyer ? p.Flyers : p.Fields;
                List<GameCast> addC = casts.Values.Where(c => c.Flyer == flyer && !held.Contains(c.Id) && Near(p, c.X, c.Y)).ToList();
                del = held.Where(id => !casts.TryGetValue(id, out GameCast c) || !Near(p, c.X, c.Y)).ToList();
                if (addC.Count + del.Count > 0)
                {
                    pk.Seg(flyer ? 'x' : 'h').U16(addC.Count);
                    foreach (GameCast c in addC)
                        if (flyer) pk.U32(c.Id).U16((int)c.X).U16((int)c.Y).U16(c.Team).U16(c.Width).U8(c.Item);
                        else pk.U32(c.Id).U16((int)c.X).U16((int)c.Y).U16(c.Team).U16(c.From).U16(c.Width).U8(c.Item).U48(c.Begin);
                    pk.U16(del.Count);
                    foreach (int id in del) pk.U32(id);
                    held.UnionWith(addC.Select(c => c.Id));
                    held.ExceptWith(del);
                }
                // Flyers move in tenths ('y'); a field that follows its target moves in whole units ('c').
                foreach (GameCast c in held.Select(id => casts[id]))
                    if (flyer) pk.Seg('y').U16(c.Id).Pos(c.X).Pos(c.Y);
                    else if (c.Follow != null) pk.Seg('c').U16(c.Id).U16((int)c.X).U16((int)c.Y).U16(c.Width);
            }
            foreach (int id in p.Flies) pk.Seg('t').U16(id).U24((int)(flies[id].X * 10)).U24((int)(flies[id].Y * 10)).U8(0);
            if (info) WriteInfo(p, pk);
        }

        void WriteWorm(Pkt pk, GameWorm w)
        {
            GamePlayer o = w.Owner;
            pk.U16(w.Id).U16((int)(w.D * 100)).U16((int)(w.TargetD * 100)).U24(w.Hp).U8(w.Rushing ? 1 : 0).U8(o.Kills).U8(o.Deaths)
                .U16((int)(w.Gap * 10)).U8(w.Body.Count).U16((int)(w.Width * 10)).U16(Vision).U16((int)(TurnSpeed * 10)).U8(1)
                .U8(o.WormType).U8(0).U16(o.TeamId).U8(1).U8(1).U8(0).Str(o.Name).U16(w.Body.Count);
            foreach (float[] b in w.Body) pk.Pos(b[0]).Pos(b[1]);
            pk.U8(0).U8(w.BuffId != 0 ? 1 : 0);
            if (w.BuffId != 0) pk.U32(w.BuffId).U16(w.Id).U8(w.BuffItem).U8(0).U16((int)w.Width).U8(1).U48(w.BuffBegin).U48(w.BuffEnd);
        }

        /// <summary>'o' + 'r' (Normal: leaders, fireflies, teammates), 'w' (MOBA) or 'f' (TA).</summary>
        void WriteInfo(GamePlayer p, Pkt pk)
        {
            if (Moba || TA)
            {
                pk.Seg(Moba ? 'w' : 'f').U8(players.Count);
                foreach (GamePlayer x in players)
                {
                    if (Moba) pk.U32(x.Uid).Str(x.Name).U16(x.Kills).U16(x.Deaths).U48(x.NextBirth).U8(x.WormType).U8(x.TeamId);
                    else pk.U32(x.Uid).U8(x.TeamId).U8(x.WormType).U16(x.Kills).U16(x.Deaths);
                    if (x.Worm == null) pk.U8(0);
                    else pk.U8(1).U16(x.Worm.Id).U24(x.Worm.Hp).U16((int)x.Worm.X).U16((int)x.Worm.Y);
                }
                if (Moba)
                {
                    pk.U8(0).U8(buildings.Count);
                    foreach (GameThing b in buildings.Values) pk.U16(b.Id).U16((int)b.X).U16((int)b.Y).U8(b.Team).U8(b.Kind).U8(0);
                }
            }
            else
            {
                List<GameWorm> tops = worms.Values.OrderByDescending(w => w.Hp).Take(10).ToList();
                pk.Seg('o').U8(tops.Count);
                foreach (GameWorm w in tops) pk.U16(w.Id).U24(w.Hp).U16((int)w.X).U16((int)w.Y).Str(w.Owner.Name);
            }
            pk.U8(flies.Count);
            foreach (GameThing f in flies.Values) pk.U16(f.Id).U8(f.Kind).U16((int)f.X).U16((int)f.Y);
            if (Moba) pk.U16(players.Where(x => x.TeamId == 2).Sum(x => x.Kills)).U16(players.Where(x => x.TeamId == 1).Sum(x => x.Kills));
            if (!Moba && !TA)
            {
                List<GameWorm> friends = worms.Values.Where(w => w.Owner.TeamId == p.TeamId && w.Owner != p).ToList();
                pk.Seg('r').U8(friends.Count);
                foreach (GameWorm w in friends) pk.U16(w.Id).U24(w.Hp).U8(w.Owner.WormType).U16((int)w.X).U16((int)w.Y).U16(w.Owner.TeamId).Str(w.Owner.Name);
            }
        }

        /// <summary>The player's client (re)joins: config, then the worm choice or its live worm, and the world.</summary>
        public void Join(GamePlayer p, WsPeer peer, string name)
        {
            p.Peer = peer;
            if (!string.IsNullOrEmpty(name)) p.Name = name;
            p.Worms.Clear(); p.Stars.Clear(); p.Flies.Clear(); p.Buildings.Clear(); p.Fields.Clear(); p.Flyers.Clear();
            var pk = new Pkt(Pkt.Now);
            pk.KV("config", JsonSerializer.Serialize(new { serverNow = Pkt.Now, resVersion = "", worldWidth = W, worldHeight = H, mapEndTime = End, mapBeginTime = Begin, taWinScore = TaWinScore }));
            if (p.Worm == null) pk.KV("choiceWormType", "");
            Sync(p, pk, true);
            if (p.Worm != null) pk.Seg('u').U16(p.Worm.Id).U8(1).U48(End);
            peer.Send(pk);
        }

        public void Leave(GamePlayer p, WsPeer peer) { if (p != null && p.Peer == peer) p.Peer = null; }

        /// <summary>Client packets 103, 108, 110, 114, 115, 117 and 119 (src/SendMessageFormat.cs).</summary>
        public void Input(GamePlayer p, int type, PktIn r)
        {
            if (over) return;
            GameWorm w = p.Worm;
            switch (type)
            {
                case 108:
                case 110:
                    p.WormId = PktIn.Field<uint>(System.Text.Json.Nodes.JsonNode.Parse(r.Str()), "wormId");
                    p.WormType = state.UserWormType(p.Uid, p.WormId);
                    if (type == 110 && w == null)
                    {
                        Spawn(p);
                        var pk = new Pkt(Pkt.Now);
                        Sync(p, pk, false);
                        p.Peer.Send(pk.Seg('u').U16(p.Worm.Id).U8(1).U48(End));
                    }
                    break;
                case 103:
                    if (w != null) w.TargetD = Norm(r.U16() / 100f);
                    break;
                case 114:
                    if (w != null) w.Rushing = r.U8() != 0;
                    break;
                case 115:
                    p.SightW = r.U16();
                    p.SightH = r.U16();
                    break;
                case 117:
                    if (w == null) break;
                    byte item = (byte)r.U8();
                    long now = Pkt.Now;
                    if (w.BuffId != 0) { int old = w.BuffId; ToAll(pk => pk.Seg('m').U32(old).U16(w.Id)); }
                    w.BuffId = ++lastBuff;
                    w.BuffItem = item;
                    w.BuffBegin = now;
                    w.BuffEnd = now + 5000;
                    ToAll(pk => pk.Seg('b').U16(w.Id).U8(item).U48(now)
                        .Seg('l').U32(w.BuffId).U16(w.Id).U16(w.Id).U8(item).U8(0).U16((int)w.Width).U8(1).U48(now).U48(w.BuffEnd));
                    break;
                case 119:
                    int id = r.U16();
                    if (!worms.ContainsKey(id)) break;
                    p.Watch = id;
                    p.Peer.Send(new Pkt(Pkt.Now).Seg('u').U16(id).U8(0).U48(End));
                    break;
            }
        }

        /// <summary>Ends the match: the record for `/record/`, then recordId, gameover (winning team) and settlement to each player.</summary>
        void Finish()
        {
            over = true;
            long now = Pkt.Now;
            state.Matches.TryRemove(MapId, out _);
            int Kills(int t) => players.Where(x => x.TeamId == t).Sum(x => x.Kills);
            int winner = Moba ? (Kills(1) != Kills(2) ? (Kills(1) > Kills(2) ? 1 : 2) : (TeamHp(1) >= TeamHp(2) ? 1 : 2))
                : TA ? Enumerable.Range(1, teamCount).OrderByDescending(TeamHp).First()
                : players.OrderByDescending(x => x.Worm?.Hp ?? 0).First().TeamId;
            string recordId = state.NewRecordId();
            var rows = players.OrderByDescending(x => x.BestHp).Select(x =>
            {
                int addXp = 10 + x.Kills * 5 + x.BestHp / 50, candy = x.BestHp / 10;
                int xp = x.Bot ? addXp : state.CreditUser(x, Mode, x.TeamId == winner, addXp, candy);
                return new { uid = x.Uid, nickname = x.Name, xp, addXp, kill = x.Kills, death = x.Deaths, level = x.Bot ? 1 : state.UserLevel(x.Uid), teamId = x.TeamId, wormtypeId = x.WormType, candy, killMax = x.Kills, hp = x.BestHp };
            }).ToList();
            state.Records[recordId] = JsonSerializer.Serialize(new
            {
                code = 200,
                record = new
                {
                    id = recordId, time = ((End - Begin) / 1000).ToString(), team1_kill = Kills(1).ToString(), team2_kill = Kills(2).ToString(), team3_kill = Kills(3).ToString(),
                    winner = winner.ToString(), beginTime = (int)(Begin / 1000), table = "", primaryKey = "", gamemode = (int)Mode, user_data = rows, created_at = (int)(now / 1000),
                },
            });
            foreach (GamePlayer p in players.Where(x => !x.Bot))
            {
                state.RunningByUid.TryRemove(p.Uid, out _);
                var row = rows.First(x => x.uid == p.Uid);
                p.Peer?.Send(new Pkt(now).KV("recordId", recordId).KV("gameover", winner.ToString())
                    .KV("settlement", JsonSerializer.Serialize(new { addXp = row.addXp, addCandy = row.candy, timingMaxScore = p.BestHp })));
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>What the match tests share: a player on the home screen, the queue to a match, the character.</summary>
    public static class MatchPlay
    {
        public static readonly List<string> Errors = new List<string>(), Logs = new List<string>();
        static MatchPlay()
        {
            Application.logMessageReceived += (message, stack, type) =>
            {
                Logs.Add(message);
                if (type == LogType.Error || type == LogType.Exception) Errors.Add(message + " @ " + stack);
            };
        }
        public static void NoErrors() { Assert.True(Errors.Count == 0, string.Join("\n", Errors)); }

        /// <summary>A guest on a new device (so no match of another test is resumed) who has finished the new-player
        /// guide, on the home screen.</summary>
        public static void Home()
        {
            Errors.Clear(); Logs.Clear();
            string device = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
            Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "match-" + Guid.NewGuid().ToString("N"));
            GuestLogin();
            Environment.SetEnvironmentVariable("GAME_DEVICE_ID", device);
            PlayerPrefsMgr.GuidanceStep = -1;
            Do("load ready");
            Assert.True(Until(() => Active("MainCanvas/IndexPanel/BackgroundLayer/Background_2/Online")), "home screen: " + Screen());
        }

        /// <summary>A mode button (Online, Challenge, Moba), then "alone" in the chooser: the queue hands out a match
        /// of that many seconds and "GameScene" loads; the player picks the first worm and starts.</summary>
        public static Worm Join(string mode, int seconds)
        {
            Server.MatchSeconds = seconds;
            Click("MainCanvas/IndexPanel/BackgroundLayer/Background_2/" + mode);
            // A mode's first visit shows its rules first.
            Assert.True(Until(() => Active("MainCanvas/MobaRulePanel(Clone)") || Active("MainCanvas/ChooseGroupMode(Clone)")), "chooser: " + Screen());
            if (Active("MainCanvas/MobaRulePanel(Clone)")) Click("MainCanvas/MobaRulePanel(Clone)/Close");
            Click("MainCanvas/ChooseGroupMode(Clone)/Single");
            // The worm list is made (and the start button wired) when the server asks for a worm.
            Assert.True(Until(() => Engine.ActiveScene == "GameScene" && Active("Canvas/ChooseWorm/ScrollView/Content/0")), "worm choice: " + Screen());
            Click("Canvas/ChooseWorm/StartGame");
            Worm worm = null;
            Assert.True(Until(() => (worm = Character()) != null && Active("Canvas/GameHub/Common/TopPanel")), "character: " + Screen());
            return worm;
        }

        /// <summary>Steers at a star ahead of the character until it eats one (a star behind would be circled); the HUD's
        /// score then shows the worm's.</summary>
        public static void EatAStar(Worm worm)
        {
            uint hp = worm.Hp;
            float Angle(Star s) => Mathf.Atan2(s.Y - worm.Y, s.X - worm.X) * Mathf.Rad2Deg;
            Star star = null;
            bool Ahead(Star s) => Mathf.Abs(Mathf.DeltaAngle(worm.D * Mathf.Rad2Deg, Angle(s))) < 30;
            // A star eaten by another worm meanwhile, or circled past, gives way to the next one ahead.
            Until(() =>
            {
                if (star == null || !ObjectManager<Star>.dict.ContainsKey(star.Id) || !Ahead(star))
                    star = ObjectManager<Star>.dict.Values.OrderBy(s => Ahead(s) ? 0 : 1)
                        .ThenBy(s => Vector2.Distance(new Vector2(s.X, s.Y), new Vector2(worm.X, worm.Y))).First();
                Steer(Angle(star));
                return worm.Hp > hp || !worm.Alive;
            }, 30);
            Assert.True(worm.Hp > hp, "hp " + hp + " -> " + worm.Hp);
            const string Score = "Canvas/GameHub/Common/TopPanel/ScoreValueText";
            Assert.True(Until(() => Text(Score) == worm.Hp.ToString()), Text(Score) + " vs " + worm.Hp);
        }

        /// <summary>Waits for the end of the match; the record the server keeps of it, and the player's row.</summary>
        public static RecvPlayerMobaRecord WaitForTheEnd(out RecvMobaRecord record)
        {
            long before = WinOrFail.recordId;
            Assert.True(Until(() => WinOrFail.recordId != before, 60), "no match end: " + Screen());
            record = JSON.Parse<RecvMoba>(Server.Records[WinOrFail.recordId.ToString()]).record;
            return record.user_data.First(u => u.uid == PlayerPrefsMgr.Uid);
        }

        /// <summary>Steers at the nearest border, rushing, until the dead panel shows.</summary>
        public static void DieOnTheBorder(Worm worm)
        {
            var world = Find("MainController").GetComponent<GameController>();
            Do("press Canvas/GameHub/Common/Boost on");
            // Steered anew each frame, toward whichever border is nearest now.
            Assert.True(Until(() =>
            {
                float[] borders = { worm.X, world.worldWidth - worm.X, worm.Y, world.worldHeight - worm.Y };
                Steer(new[] { 180, 0, 270, 90 }[Array.IndexOf(borders, borders.Min())]);
                return Active("Canvas/GameHub/Common/DeadPanel");
            }, 40), Screen() + " at " + worm.X + "," + worm.Y + " alive " + worm.Alive);
            Do("press Canvas/GameHub/Common/Boost off");
            Assert.False(worm.Alive);
        }

        public static Worm Character() => Find("MainController")?.GetComponent<GameController>().GetCharacter();

        /// <summary>Points the stick (the mouse, in the desktop's steering mode) toward the angle in degrees.</summary>
        public static void Steer(float degrees) { Do("stick " + degrees); }
        /// <summary>The length of the way the worm goes in the given seconds (of real time: the server moves it).</summary>
        public static float Travel(Worm worm, float seconds)
        {
            float way = 0, x = worm.X, y = worm.Y;
            Until(() => { way += Vector2.Distance(new Vector2(x, y), new Vector2(worm.X, worm.Y)); x = worm.X; y = worm.Y; return false; }, seconds);
            return way;
        }
    }

    public class MatchTests
    {
        /// <summary>Online, normal mode: the game server is reached, the clock synced by ping, the player joins and
        /// picks a worm; the character is shown and the camera follows it; the ping shows in the hub.</summary>
        [Fact]
        public void JoinShowsTheCharacterFollowedByTheCameraAndThePing()
        {
            MatchPlay.Home();
            var worm = MatchPlay.Join("Online", 60);
            Assert.True(ConfigManager.isOnline);
            Assert.Equal(GameMode.Normal, ConfigManager.gameMode);
            Assert.True(worm.isCharacte && worm.canControl && worm.GameObject.activeInHierarchy);
            Assert.True(Until(() => Mathf.Abs(Camera.main.transform.position.x - worm.GameObject.transform.position.x) < 1 && worm.X != 0));
            Assert.True(Until(() => Text("Canvas/GameHub/Common/PingPanel/Value") == ConfigManager.ping + "ms"), Texts("Canvas/GameHub/Common/PingPanel"));
            MatchPlay.NoErrors();
        }

        /// <summary>Normal mode: the other worms, stars and fireflies the server reports are shown and moved as it
        /// says; eating raises the score; the leaderboard, minimap and clock follow the match.</summary>
        [Fact]
        public void WorldStateFromTheServerPacketsIsShown()
        {
            MatchPlay.Home();
            var worm = MatchPlay.Join("Online", 60);
            const string Hub = "Canvas/GameHub/";
            var other = ObjectManager<Worm>.dict.Values.First(w => !w.isCharacte && w.Alive);
            Assert.True(other.GameObject.activeInHierarchy);
            var at = other.GameObject.transform.position;
            Assert.True(Until(() => other.GameObject == null || other.GameObject.transform.position != at), "other worm stays at " + at);
            Assert.True(ObjectManager<Star>.dict.Values.Count(s => s.GameObject != null && s.GameObject.GetComponent<StarController>() != null) > 10);
            Assert.True(Until(() => ObjectManager<Firefly>.dict.Values.Any(f => f.GameObject != null && f.GameObject.GetComponent<FireflyController>() != null)), "no firefly");

            MatchPlay.EatAStar(worm);
            // The bots' casts: fields (a circle of a team, from a worm) and flyers that fly on.
            Assert.True(Until(() => ObjectManager<Field>.dict.Values.Any(f => f.GameObject != null && f.GameObject.GetComponent<FieldController>() != null && f.TeamManager.teamId != 0 && f.FromUnitId != 0), 30), "no field");
            Flyer flyer = null;
            Assert.True(Until(() => (flyer = ObjectManager<Flyer>.dict.Values.FirstOrDefault(f => f.GameObject != null && f.GameObject.GetComponent<FlyerController>() != null)) != null, 30), "no flyer");
            float flyerX = flyer.X, flyerY = flyer.Y;
            Assert.True(Until(() => flyer.X != flyerX || flyer.Y != flyerY, 2), "flyer stays at " + flyerX + "," + flyerY);
            var names = Texts(Hub + "GameHub_Normal/Leaderboard");
            Assert.Contains("Bot", names);
            Assert.True(Find(Hub + "Common/MiniMap").GetComponentsInChildren<MiniMapFlag>().Length >= 2, "minimap flags");
            string clock = Text(Hub + "Common/LeftTime/Text");
            Assert.Matches("^0[01]:[0-5][0-9]$", clock);
            Assert.True(Until(() => Text(Hub + "Common/LeftTime/Text") != clock), "clock stays at " + clock);
            MatchPlay.NoErrors();
        }

        /// <summary>The stick steers the worm, the boost button makes it rush, a skill button uses the skill (its
        /// buff shows on the worm); while the skill cools down a second tap is refused and nothing is sent.</summary>
        [Fact]
        public void SteerRushAndUseASkillRefusedWhileItCoolsDown()
        {
            MatchPlay.Home();
            var worm = MatchPlay.Join("Online", 60);
            float y = worm.Y;
            MatchPlay.Steer(90);
            Assert.True(Until(() => worm.Y > y + 100), "up: " + y + " -> " + worm.Y);
            y = worm.Y;
            MatchPlay.Steer(270);
            Assert.True(Until(() => worm.Y < y - 100), "down: " + y + " -> " + worm.Y);

            var world = Find("MainController").GetComponent<GameController>();
            MatchPlay.Steer(Mathf.Atan2(world.worldHeight / 2f - worm.Y, world.worldWidth / 2f - worm.X) * Mathf.Rad2Deg);
            float speed = worm.realSpeed;
            Do("press Canvas/GameHub/Common/Boost on");
            Assert.True(Until(() => worm.rushing), "rushing");
            Assert.True(worm.realSpeed > speed, "rush speed " + speed + " -> " + worm.realSpeed);
            Do("press Canvas/GameHub/Common/Boost off");
            Assert.True(Until(() => !worm.rushing), "rush ends");

            const string Skill = "Canvas/GameHub/Common/Item1Button";
            byte item = worm.GetItemtype1Id();
            Click(Skill);
            Assert.True(Until(() => worm.SkillManager.GetItemById(item) != null && worm.SkillManager.usingBuffs.Any(b => b.ItemtypeId == item)), "skill used");
            Assert.Contains(worm.GameObject.transform.Cast<Transform>(), t => t.name == "baofa(Clone)");
            float fast = MatchPlay.Travel(worm, 1.5f);
            // Cooling down: the mask fills as the time passes, and a second tap sends nothing.
            Assert.True(Until(() => Find(Skill + "/Mask").GetComponent<UnityEngine.UI.Image>().fillAmount < 1));
            Click(Skill);
            Assert.Contains("技能冷却中", Screen());
            Wait(1);
            Assert.Equal(1, worm.SkillManager.usingItems.Count(i => i.id == item));
            // The buff's time over, the speed is back: the server moves the worm slower again.
            Assert.True(Until(() => !worm.SkillManager.usingBuffs.Any(b => b.ItemtypeId == item), 15), "buff ends");
            float slow = MatchPlay.Travel(worm, 1.5f);
            Assert.True(fast > slow * 1.2f, "travel with the buff " + fast + ", after " + slow);
            MatchPlay.NoErrors();
        }

        /// <summary>The character's vision sets the camera, and the sight it gives is sent to the server, which then
        /// reports the stars as far as that sight reaches (farther than its first guess).</summary>
        [Fact]
        public void VisionSetsTheCameraAndChangesTheSightOnTheServer()
        {
            MatchPlay.Home();
            var worm = MatchPlay.Join("Online", 60);
            Assert.True(Until(() => Camera.main.orthographicSize == worm.vision), Camera.main.orthographicSize + " vs " + worm.vision);
            Assert.True(Until(() => ObjectManager<Star>.dict.Values.Any(s => Mathf.Abs(s.X - worm.X) > 1000)), "no star farther than 1000");
            MatchPlay.NoErrors();
        }

        /// <summary>Death on the border: the dead panel; changing to another of the player's worms respawns with it.</summary>
        [Fact]
        public void DeathShowsTheDeadPanelAndRespawnsWithAnotherWorm()
        {
            MatchPlay.Home();
            lock (Server) Server.AddWorm(Server.Users[PlayerPrefsMgr.Uid], 2);
            var worm = MatchPlay.Join("Online", 60);
            MatchPlay.DieOnTheBorder(worm);
            const string Dead = "Canvas/GameHub/Common/DeadPanel";
            Assert.False(Active("Canvas/GameHub/Common/TouchInput"));
            Assert.Equal("立即复活", Text(Dead + "/Rebirth/Text"));
            Assert.Equal("1", Text("Canvas/GameHub/Common/TopPanel/DeathValueText"));

            Click(Dead + "/ChangeWorm");
            Assert.True(Until(() => Active(Dead + "/ChangeWormPanel/List/2")), Texts(Dead));
            Wait(0.1f); // the cards wire their taps when they start
            Click(Dead + "/ChangeWormPanel/List/2");
            Click(Dead + "/ChangeWormPanel/Commit");
            Assert.True(Until(() => MatchPlay.Character() != worm && !Active(Dead)), Screen());
            Assert.Equal(2, MatchPlay.Character().GetWormTypeId());
            Assert.True(MatchPlay.Character().canControl && Active("Canvas/GameHub/Common/TouchInput"));
            MatchPlay.NoErrors();
        }

        /// <summary>Normal mode's end: the win/lose screen counts the level and candy up from the match's record and
        /// fills the XP bar, whose level-up pops up; a tap shows the results, whose share draws the share picture; home
        /// goes back to the home screen.</summary>
        [Fact]
        public void MatchEndCountsTheRecordUpLevelsUpShowsResultsSharesAndGoesHome()
        {
            MatchPlay.Home();
            MatchPlay.Join("Online", 8);
            var me = MatchPlay.WaitForTheEnd(out var record);
            Assert.Equal("+" + me.candy, Commands.Resolve("Canvas/GameOver/GameOverPanel/AddCandy", true).GetComponent<UnityEngine.UI.Text>().text);
            // The player is a little short of the next level: this match's XP reaches it near the end of the bar's fill.
            var bar = Commands.Resolve("Canvas/WinOrFail/LevelSlider", true).GetComponent<LevelSlider>();
            int next = 0;
            while (bar.XpToLevel(next) < 3) next++;
            ConfigManager.user.xp = next - (int)(me.addXp * 0.95f);
            ConfigManager.user.level = bar.XpToLevel(ConfigManager.user.xp);
            Assert.Equal(2, ConfigManager.user.level);

            const string Win = "Canvas/WinOrFail";
            Assert.True(Until(() => Active(Win + "/TaView")), Screen());
            Assert.False(Active(Win + "/MobaView"));
            Assert.True(Until(() => Text(Win + "/TaView/CandyText") == " 糖果 " + me.candy), Text(Win + "/TaView/CandyText") + " vs " + me.candy);
            Assert.True(Until(() => Active("Canvas/UpLevel(Clone)")), "no level-up: level " + ConfigManager.user.level + ", xp " + ConfigManager.user.xp);
            Assert.StartsWith("LV 2|3", Texts("Canvas/UpLevel(Clone)/Message"));
            Assert.Equal(3, ConfigManager.user.level);

            Assert.True(Until(() => Find(Win).GetComponent<UnityEngine.UI.Button>() != null));
            Click(Win);
            const string Results = "Canvas/NormalGameFinishPanel(Clone)";
            Assert.True(Until(() => Active(Results + "/ScrollView/Content/0")), Screen());
            Assert.Equal(record.user_data[0].nickname, Text(Results + "/ScrollView/Content/0/name"));
            Assert.Equal(me.hp.ToString(), Text(Results + "/UserItem/length"));
            Click(Results + "/Share");
            Assert.True(Until(() => System.IO.File.Exists(DataPath + "/QRCode/shareImage.png") && MatchPlay.Logs.Contains("UMeng event share_wujin")), "no share");
            Click(Results + "/Home");
            Assert.True(Until(() => Engine.ActiveScene == "ready"), Screen());
            MatchPlay.NoErrors();
        }

        /// <summary>MOBA: the hub lists the teammates and enemies; on death the camera watches the strongest teammate
        /// while the dead panel counts down to the respawn, which gives control back; the hero switch shows the list and
        /// turns off the stick; at the end the results show both teams, each with its kills.</summary>
        [Fact]
        public void MobaDeathWatchesATeammateUntilRespawnAndTheResultsShowBothTeams()
        {
            MatchPlay.Home();
            var worm = MatchPlay.Join("Moba", 25);
            const string Others = "Canvas/GameHub/GameHub_Moba/OtherPlayerMessage/", Dead = "Canvas/GameHub/Common/DeadPanel";
            Assert.True(Until(() => Active(Others + "Teammates/Teammate4") && Active(Others + "Enemies/Enemy5")), Texts("Canvas/GameHub"));
            Assert.True(ObjectManager<Building>.dict.Values.Count(b => b.GameObject.GetComponent<BuildingController>() != null) == 6, "towers");

            MatchPlay.DieOnTheBorder(worm);
            Assert.True(Until(() => Active("Canvas/KillFeed/killingWorm(Clone)/killed/Icon")), "no kill notice");
            Worm watched = null;
            Assert.True(Until(() => (watched = MatchPlay.Character()) != worm && !watched.canControl), "no teammate watched");
            Assert.Equal(ConfigManager.gameTeamId, (int)watched.TeamManager.teamId);
            Assert.True(Until(() => Mathf.Abs(Camera.main.transform.position.x - watched.GameObject.transform.position.x) < 1));
            Assert.True(Until(() => System.Text.RegularExpressions.Regex.IsMatch(Text(Dead + "/Rebirth/Text"), "^还有[1-5]秒复活$")), Text(Dead + "/Rebirth/Text"));
            Assert.True(Until(() => Text(Dead + "/Rebirth/Text") == "立即复活"), Text(Dead + "/Rebirth/Text"));
            Click(Dead + "/Rebirth");
            Assert.True(Until(() => MatchPlay.Character().canControl && !Active(Dead)), Screen());
            Click("Canvas/GameHub/GameHub_Moba/SwitchHero");
            Assert.True(Active("Canvas/GameHub/GameHub_Moba/ScrollView") && !Active("Canvas/GameHub/Common/TouchInput"));

            var me = MatchPlay.WaitForTheEnd(out var record);
            Assert.True(Until(() => Active("Canvas/WinOrFail/MobaView") && Find("Canvas/WinOrFail").GetComponent<UnityEngine.UI.Button>() != null, 30), Screen());
            Assert.Equal(" 糖果 " + me.candy, Text("Canvas/WinOrFail/MobaView/CandyText"));
            Click("Canvas/WinOrFail");
            const string Results = "Canvas/GameFinishPanel(Clone)/";
            Assert.True(Until(() => Find(Results + "team_red")?.transform.childCount == 5 && Find(Results + "team_blue").transform.childCount == 5), Screen());
            Assert.Equal(record.team1_kill, Text(Results + "RedKill"));
            Assert.Equal(record.team2_kill, Text(Results + "BlueKill"));
            Assert.Contains(me.nickname, Texts(Results + "team_red"));
            Click(Results + "Back");
            Assert.True(Until(() => Engine.ActiveScene == "ready"), Screen());
            // The chooser's fourth button, a name with a space, shows the rules again.
            Click("MainCanvas/IndexPanel/BackgroundLayer/Background_2/Moba");
            Assert.True(Until(() => Active("MainCanvas/ChooseGroupMode(Clone)")), Screen());
            Wait(0.1f);
            Click("MainCanvas/ChooseGroupMode(Clone)/Button (3)");
            Assert.True(Active("MainCanvas/MobaRulePanel(Clone)"));
            MatchPlay.NoErrors();
        }

        /// <summary>TA: the hub shows the team scores and the score that wins; a skill stays locked below the hp the
        /// config asks for, so a tap uses nothing; at the end the results rank the three teams, the winners first.</summary>
        [Fact]
        public void TaLockedSkillIsRefusedAndTheResultsRankTheTeams()
        {
            MatchPlay.Home();
            ConfigManager.itemlock_0 = 100000;
            var worm = MatchPlay.Join("Challenge", 15);
            Assert.Equal(GameMode.TA, ConfigManager.gameMode);
            Assert.True(Until(() => Text("Canvas/GameHub/GameHub_Ta/WinScoreText") == "率先达到3000分的团队获胜"), Texts("Canvas/GameHub"));
            Assert.True(Until(() => Texts("Canvas/GameHub/GameHub_Ta/TaScoreList/ScoreList").Split('|').Length == 3), Texts("Canvas/GameHub/GameHub_Ta"));

            const string Skill = "Canvas/GameHub/Common/Item1Button";
            Assert.True(Active(Skill + "/Lock"));
            Click(Skill);
            Assert.Contains("才能使用该技能", Screen());
            Wait(1);
            Assert.Null(worm.SkillManager.GetItemById(worm.GetItemtype1Id()));

            MatchPlay.WaitForTheEnd(out var record);
            Assert.True(Until(() => Active("Canvas/WinOrFail/TaView") && Find("Canvas/WinOrFail").GetComponent<UnityEngine.UI.Button>() != null, 30), Screen());
            Click("Canvas/WinOrFail");
            const string Results = "Canvas/TaFinishPanel(Clone)/Content/";
            Assert.True(Until(() => Active(Results + "One/TaItem(Clone)")), Screen());
            var winners = record.user_data.Where(u => u.teamId.ToString() == record.winner).Select(u => u.nickname);
            Assert.All(winners, name => Assert.Contains(name, Texts(Results + "One")));
            Assert.Equal(3, Find(Results + "Two").transform.Cast<Transform>().Count(t => t.name == "TaItem(Clone)"));
            Click("Canvas/TaFinishPanel(Clone)/Home");
            Assert.True(Until(() => Engine.ActiveScene == "ready"), Screen());
            MatchPlay.NoErrors();
        }

        // What the server stand-in keeps of a match: the level on the client's curve, the rank and mission counters.
        const string IP = "MainCanvas/IndexPanel", BG1 = IP + "/BackgroundLayer/Background_1";

        /// <summary>A new player's online match to its end (the level-up popup seen), then the home screen again.</summary>
        static RecvPlayerMobaRecord PlayOneMatch(out string popup)
        {
            MatchPlay.Home();
            MatchPlay.Join("Online", 8);
            var me = MatchPlay.WaitForTheEnd(out _);
            Assert.True(Until(() => Active("Canvas/UpLevel(Clone)")), Screen());
            popup = Texts("Canvas/UpLevel(Clone)/Message");
            Do("load ready");
            Assert.True(Until(() => Active(BG1 + "/Rank")), Screen());
            Wait(0.5f);
            return me;
        }

        [Fact]
        public void AfterAMatchTheHeaderShowsThePopupsLevel()
        {
            PlayOneMatch(out string popup);
            Assert.StartsWith("LV 1|2", popup);
            Assert.True(Until(() => Text(IP + "/User/Grade") == "Lv2"), Text(IP + "/User/Grade"));
        }

        [Fact]
        public void TheRankTabShowsTheScoreOfAMatchJustPlayed()
        {
            var me = PlayOneMatch(out _);
            Click(BG1 + "/Rank");
            const string Rows = "MainCanvas/RankPanel/ScrollRect/Content";
            Assert.True(Until(() => Find(Rows)?.transform.Cast<Transform>().Any(r => Text(Commands.PathOf(r.gameObject) + "/rank_name") == me.nickname
                && Text(Commands.PathOf(r.gameObject) + "/normal/sweet_nums") == me.hp.ToString()) == true), Texts(Rows));
        }

        [Fact]
        public void ADailyTaskFinishedByMatchesIsClaimed()
        {
            PlayOneMatch(out _);
            lock (Server) Server.Users[PlayerPrefsMgr.Uid].count["normal_day_play_count"] += 2;   // two earlier matches of the day
            Click(BG1 + "/About");
            const string Row = "MainCanvas/TaskPanel/ScrollRect/Content/0";   // a finished task comes first
            Assert.True(Until(() => Text(Row + "/LoadProgress/Text") == "3/3"), Texts("MainCanvas/TaskPanel/ScrollRect/Content"));
            Click(Row + "/Button");
            Assert.True(Until(() => Text(IP + "/Crystal/CrystalNum") == "310"), Screen());
        }

        [Fact]
        public void MobaSwitchedOffShowsTheWaitingPanel()
        {
            Server.MobaEnable = "0";
            try
            {
                MatchPlay.Home();
                Click(IP + "/BackgroundLayer/Background_2/Moba");
                Assert.True(Until(() => Active("MainCanvas/MobaWaiting(Clone)")), Screen());
                MatchPlay.NoErrors();
            }
            finally { Server.MobaEnable = "1"; }
        }
    }
}
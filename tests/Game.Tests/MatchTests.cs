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
        /// <summary>A guest who has finished the new-player guide, on the home screen.</summary>
        public static readonly List<string> Errors = new List<string>();
        static MatchPlay()
        {
            Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Error || type == LogType.Exception) Errors.Add(message + " @ " + stack); };
        }
        public static void NoErrors() { Assert.True(Errors.Count == 0, string.Join("\n", Errors)); }

        public static void Home()
        {
            Errors.Clear();
            Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "match-" + Guid.NewGuid().ToString("N"));
            GuestLogin();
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
            Assert.True(Until(() => Engine.ActiveScene == "GameScene" && Active("Canvas/ChooseWorm/StartGame")), "worm choice: " + Screen());
            Click("Canvas/ChooseWorm/StartGame");
            Worm worm = null;
            Assert.True(Until(() => (worm = Character()) != null && Active("Canvas/GameHub/Common/TopPanel")), "character: " + Screen());
            return worm;
        }

        /// <summary>Steers at a star ahead of the character until it eats one (a star behind would be circled).</summary>
        public static void EatAStar(Worm worm)
        {
            uint hp = worm.Hp;
            float Angle(Star s) => Mathf.Atan2(s.Y - worm.Y, s.X - worm.X) * Mathf.Rad2Deg;
            var star = ObjectManager<Star>.dict.Values.Where(s => Mathf.Abs(Mathf.DeltaAngle(worm.D * Mathf.Rad2Deg, Angle(s))) < 30)
                .OrderBy(s => Vector2.Distance(new Vector2(s.X, s.Y), new Vector2(worm.X, worm.Y))).First();
            for (int i = 0; i < 3000 && worm.Hp <= hp && worm.Alive; i++) Steer(Angle(star));
            Assert.True(worm.Hp > hp, "hp " + hp + " -> " + worm.Hp);
        }

        public static Worm Character() => Find("MainController")?.GetComponent<GameController>().GetCharacter();

        /// <summary>Points the stick (the mouse, in the desktop's steering mode) toward the angle in degrees.</summary>
        public static void Steer(float degrees) { Do("stick " + degrees); }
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
            Assert.True(Until(() => ObjectManager<Firefly>.dict.Count > 0 || Find(Hub + "Common/MiniMap").GetComponentsInChildren<MiniMapFlag>().Length > 2));

            MatchPlay.EatAStar(worm);
            Assert.True(Until(() => Text(Hub + "Common/TopPanel/ScoreValueText") == worm.Hp.ToString()), Text(Hub + "Common/TopPanel/ScoreValueText") + " vs " + worm.Hp);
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
            Do("press Canvas/GameHub/Common/Boost on");
            Assert.True(Until(() => worm.rushing), "rushing");
            Do("press Canvas/GameHub/Common/Boost off");
            Assert.True(Until(() => !worm.rushing), "rush ends");

            const string Skill = "Canvas/GameHub/Common/Item1Button";
            byte item = worm.GetItemtype1Id();
            Click(Skill);
            Assert.True(Until(() => worm.SkillManager.GetItemById(item) != null && worm.SkillManager.usingBuffs.Any(b => b.ItemtypeId == item)), "skill used");
            Assert.Contains(worm.GameObject.transform.Cast<Transform>(), t => t.name == "baofa(Clone)");
            // Cooling down: the mask fills as the time passes, and a second tap sends nothing.
            Assert.True(Until(() => Find(Skill + "/Mask").GetComponent<UnityEngine.UI.Image>().fillAmount < 1));
            Click(Skill);
            Wait(1);
            Assert.Equal(1, worm.SkillManager.usingItems.Count(i => i.id == item));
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
            var world = Find("MainController").GetComponent<GameController>();
            float[] borders = { worm.X, world.worldWidth - worm.X, worm.Y, world.worldHeight - worm.Y };
            MatchPlay.Steer(new[] { 180, 0, 270, 90 }[System.Array.IndexOf(borders, borders.Min())]);
            Do("press Canvas/GameHub/Common/Boost on");
            const string Dead = "Canvas/GameHub/Common/DeadPanel";
            Assert.True(Until(() => Active(Dead), 30), Screen());
            Do("press Canvas/GameHub/Common/Boost off");
            Assert.False(worm.Alive);
            Assert.False(Active("Canvas/GameHub/Common/TouchInput"));
            Assert.Equal("立即复活", Text(Dead + "/Rebirth/Text"));
            Assert.Equal("1", Text("Canvas/GameHub/Common/TopPanel/DeathValueText"));

            Click(Dead + "/ChangeWorm");
            Assert.True(Until(() => Active(Dead + "/ChangeWormPanel/List/2")), Texts(Dead));
            Click(Dead + "/ChangeWormPanel/List/2");
            Click(Dead + "/ChangeWormPanel/Commit");
            Assert.True(Until(() => MatchPlay.Character() != worm && !Active(Dead)), Screen());
            Assert.Equal(2, MatchPlay.Character().GetWormTypeId());
            Assert.True(MatchPlay.Character().canControl && Active("Canvas/GameHub/Common/TouchInput"));
            MatchPlay.NoErrors();
        }
    }
}
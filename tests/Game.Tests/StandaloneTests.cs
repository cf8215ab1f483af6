using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class StandaloneTests
    {
        /// <summary>The home screen's training button: an offline match; the chosen worm steers, eats and grows,
        /// dies on the border, and starts again.</summary>
        [Fact]
        public void TrainingGroundWormSteersEatsGrowsDiesOnTheBorderAndRestarts()
        {
            MatchPlay.Home();
            Click("MainCanvas/IndexPanel/BackgroundLayer/Background_1/Standalone");
            Assert.True(Until(() => Active("Canvas/ChooseWorm/ScrollView/Content/0")), Screen());
            Assert.False(ConfigManager.isOnline);
            Assert.NotNull(Find("MainController").GetComponent<StandaloneGameController>());
            Click("Canvas/ChooseWorm/ScrollView/Content/0");
            Click("Canvas/ChooseWorm/StartGame");
            Worm worm = null;
            Assert.True(Until(() => (worm = MatchPlay.Character()) != null && Active("Canvas/GameHub")), Screen());
            // The help pages over the hub turn both ways and go after the fifth.
            const string Help = "Canvas/GameHub/StandaloneGuidance/";
            Assert.True(Until(() => Active(Help + "Page1") && !Active(Help + "lastStep")), Screen());
            Click(Help + "nextStep");
            Assert.True(Active(Help + "Page2") && !Active(Help + "Page1") && Active(Help + "lastStep"));
            Click(Help + "lastStep");
            Assert.True(Active(Help + "Page1") && !Active(Help + "Page2") && !Active(Help + "lastStep"));
            for (int i = 0; i < 5; i++) Click(Help + "nextStep");
            Assert.True(Until(() => !Active("Canvas/GameHub/StandaloneGuidance")));

            // Steered at the nearest star, the worm goes there and eats it: its score and length rise.
            var start = new Vector2(worm.X, worm.Y);
            float length = worm.GetBodyLength(), width = worm.NodeWidth;
            MatchPlay.EatAStar(worm);
            Assert.NotEqual(start, new Vector2(worm.X, worm.Y));
            Assert.True(worm.GetBodyLength() > length, "length " + length + " -> " + worm.GetBodyLength());
            Assert.True(worm.NodeWidth > width, "width " + width + " -> " + worm.NodeWidth);

            // A firefly chased while rushing is caught: a new one takes its place (the caught one leaves the view after 2 s).
            int flies = ObjectManager<Firefly>.dict.Count;
            var fly = ObjectManager<Firefly>.dict.Values.OrderBy(f => Vector2.Distance(new Vector2(f.X, f.Y), new Vector2(worm.X, worm.Y))).First();
            Do("key Space on");
            for (int i = 0; i < 3000 && ObjectManager<Firefly>.dict.ContainsKey(fly.Id) && worm.Alive; i++)
                MatchPlay.Steer(Mathf.Atan2(fly.Y - worm.Y, fly.X - worm.X) * Mathf.Rad2Deg);
            Do("key Space off");
            Assert.False(ObjectManager<Firefly>.dict.ContainsKey(fly.Id), "firefly not caught");
            Assert.True(Until(() => ObjectManager<Firefly>.dict.Count == flies), "fireflies: " + ObjectManager<Firefly>.dict.Count);

            // Out past the border: the dead panel; respawn gives a new worm.
            MatchPlay.Steer(worm.X < ConfigManager.worldWidthNormal / 2 ? 180 : 0);
            Assert.True(Until(() => Active("Canvas/GameHub/Common/DeadPanel"), 60), Screen());
            Assert.False(worm.Alive);
            Assert.Equal("立即复活", Text("Canvas/GameHub/Common/DeadPanel/Rebirth/Text"));
            Click("Canvas/GameHub/Common/DeadPanel/Rebirth");
            Assert.True(Until(() => MatchPlay.Character() != worm && MatchPlay.Character().Alive && !Active("Canvas/GameHub/Common/DeadPanel")), Screen());
            Do("frames 10");   // a third of a game second (a real half second ran enough frames to reach the border again)
            Assert.Equal("1", Text("Canvas/GameHub/Common/TopPanel/DeathValueText"));   // the death count stays across the rebirth
            Assert.True(Active("Canvas/GameHub/Common/TouchInput"));
            MatchPlay.NoErrors();
        }
    }
}

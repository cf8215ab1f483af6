using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>The worm farm, which a person reaches with the start's `load WormFarm` after logging in.</summary>
    public class FarmTests : ShopFarmTest
    {
        const string Panel = "Canvas/WormFarmPanel";

        static GameServer.Worm Mine() { lock (ShopTests.St) return ShopTests.St.WormsOf(ShopTests.Me).Single(); }
        static PanelConfig Rows => Find(Panel).GetComponent<PanelConfig>();
        static WormFarmController Farm => Find("MainController").GetComponent<WormFarmController>();

        /// <summary>A returning player (one worm, its record set up on the server) opens the farm; the worm comes out.</summary>
        static void OpenFarm(Action<GameServer.Worm> setup = null)
        {
            ShopTests.Returning(u => setup?.Invoke(ShopTests.St.WormsOf(u).Single()));
            Do("load WormFarm");
            Assert.True(Until(() => Active("Worms/Worm(Clone)")), Screen());
        }
        /// <summary>Taps with a spoon 300 right of the worm's birth point, the middle of the field: a star at its feet
        /// would be circled, and one near the edge is left for the middle.</summary>
        static void Feed(string spoon)
        {
            Click("Canvas/FeedSpoon/" + spoon);
            Do("tap " + (UnityEngine.Screen.width / 2 + UnityEngine.Screen.height * 2 / 5) + " " + UnityEngine.Screen.height / 2);
        }

        [Fact]
        public void FeedsTheWormByTappingAndUploadsWhatItAte()
        {
            OpenFarm(w => w.progress = 1490);
            Assert.Equal("5000", Text(Panel + "/Candy/Text"));
            Feed("mid");
            Assert.Equal(25, FarmFood.foodHp);
            Assert.Equal("4975", Text(Panel + "/Candy/Text"));
            // 1490 + 25 passes the 1503 that hp 10 needs: hp 11.
            Assert.True(Until(() => Farm.myworm[0].hp == 11));
            Assert.Equal("HP : 11", Rows.wormMemberObject[0].transform.Find("HPText").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(25, Farm.myworm[0].today_feed);
            // The food eaten goes up every 10 s.
            Assert.True(Until(() => Mine().today_feed == 25, 20));
            var w = Mine();
            Assert.Equal(11, w.hp);
            Assert.Equal(4975, ShopTests.Me.balance);
        }

        [Fact]
        public void StopsAtTheDailyLimitAndUploadsOnClose()
        {
            OpenFarm(w => w.today_feed = 29990);
            Feed("big");
            Assert.True(Until(() => Farm.myworm[0].today_feed == 30000));
            var row = Rows.wormMemberObject[0].transform;
            Assert.True(row.Find("Message").gameObject.activeSelf);
            Assert.Equal(5, row.Find("FeedLimit").GetComponent<FeedLimitHandle>().lampArray.Count(l => l.activeSelf));
            // A full worm leaves new food alone.
            Feed("big");
            Wait(3);
            Assert.Equal(30000, Farm.myworm[0].today_feed);
            Assert.Contains(ObjectManager<Star>.dict.Values, s => s.Alive);

            Click(Panel + "/Close");
            Assert.True(Until(() => Engine.ActiveScene == "ready" && Mine().today_feed == 30000));
            Assert.Equal(10, Mine().progress);
        }

        [Fact]
        public void AStarBelowTheDailyLimitFeedsOnlyItsFood()
        {
            // 2000 left today: more than hp 10 still needs, less than it and the next level.
            OpenFarm(w => w.today_feed = 28000);
            Feed("mid");
            Assert.True(Until(() => Farm.myworm[0].today_feed != 28000));
            Wait(1);
            Assert.Equal(28025, Farm.myworm[0].today_feed);
            Assert.Equal(25, Farm.myworm[0].progress);
        }

        [Fact]
        public void InspectsAWorm()
        {
            OpenFarm();
            // The row's button listens from its first frame on.
            Assert.True(Until(() => { ExecuteEvents.Click(Rows.wormMemberObject[0].transform.Find("AvatarImage").gameObject); return Text("Canvas/statusRotationPoint/Name") == "蘑菇虫"; }));
            Assert.Matches("^蘑菇虫\\|\\d+\\|\\d+\\|\\d+\\|\\d+$", Texts("Canvas/statusRotationPoint"));
            Assert.Equal(0, Farm.cameraWormNum);
            Assert.True(Until(() => Camera.main.orthographicSize == 750 / 4f));
            Click("Canvas/statusRotationPoint/Hide");
            Assert.Equal(-1, Farm.cameraWormNum);
            Assert.True(Until(() => Camera.main.orthographicSize == 375));
        }

        [Fact]
        public void AddButtonOpensTheShopWhoseBackReloadsTheFarm()
        {
            OpenFarm();
            ExecuteEvents.Click(Rows.wormMemberObject[1].transform.Find("AvatarImage").gameObject);
            Assert.True(Active("Canvas/ShopPanel(Clone)/MainCanvas/ShopPanel"));
            Assert.False(Active("StarLayer"));
            Click("shop_btn_back");
            Assert.True(Until(() => Active("StarLayer") && !Active("Canvas/ShopPanel(Clone)")));
            Assert.Equal("WormFarm", Engine.ActiveScene);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>A test of the shop or the farm fails if the game logged an error or an exception.</summary>
    public abstract class ShopFarmTest : IDisposable
    {
        /// <summary>
        /// xUnit creates a fresh instance for each test, so this list covers one test.
        /// </summary>
        protected readonly List<string> errors = new List<string>();
        protected ShopFarmTest() { Application.logMessageReceived += OnLog; }
        void OnLog(string message, string stack, LogType type) { if (type == LogType.Error || type == LogType.Exception) errors.Add(message + " @ " + stack); }
        public void Dispose()
        {
            // The handler is removed before the assertion, so a failing check still leaves the
            // static log event without it; the failure message joins every collected entry.
            Application.logMessageReceived -= OnLog;
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
    }

    /// <summary>The hero shop, opened from the home screen's summon button.</summary>
    public class ShopTests : ShopFarmTest
    {
        const string SP = "MainCanvas/ShopPanel", Rows = SP + "/ScrollPanel/Content/", Up = SP + "/UpgradePanel/", Skins = SP + "/ChangePanel/SkinScroll/Content/";
        const string Detail = SP + "/NewSkillPanel/";

        /// <summary>
        /// Me looks up the user by the uid the client saved in PlayerPrefs, so it follows whichever
        /// account is logged in.
        /// </summary>
        internal static ServerState St => Play.Server;
        internal static User Me => St.Users[PlayerPrefsMgr.Uid];
        /// <summary>
        /// Returns the user's worm of the given type, or null if there is none; the state is locked
        /// while it is read.
        /// </summary>
        static GameServer.Worm MyWorm(int type) { lock (St) return St.WormsOf(Me).FirstOrDefault(w => w.wormtype_id == type); }

        /// <summary>A guest who has finished the guide comes back: the server's record is set up, then the game restarts,
        /// logs in with the saved token and shows the home screen.</summary>
        internal static void Returning(Action<User> setup = null)
        {
            GuestLogin();
            lock (St)
            {
                // The record gets these signs before the restart, and the wait below requires the
                // guide step to read -1 after it.
                Me.signs.AddRange(new[] { "firstLogin", "firstBuyWorm", "firstFight", "firstLevelUpWorm" });
                // The optional setup runs inside the same lock, before the client reads anything.
                setup?.Invoke(Me);
            }
            // Restart keeps PlayerPrefs and files, so the saved token logs the same account back
            // in.
            Restart();
            // Waiting for the nickname as well makes sure the home screen shows the restarted
            // session's data.
            Assert.True(Until(() => PlayerPrefsMgr.GuidanceStep == -1 && Text("MainCanvas/IndexPanel/User/Nickname") == Me.nickname), Screen());
        }
        static void OpenShop(Action<User> setup = null)
        {
            Returning(setup);
            Click("MainCanvas/IndexPanel/BackgroundLayer/Background_1/Summon");
            // A non-null name means the info panel has been filled, not just that the scene has
            // loaded.
            Assert.True(Until(() => Engine.ActiveScene == "Shop" && Text(SP + "/WormInfoPanel/Name") != null), Screen());
        }
        static ShopWormController Preview => Find("ShopwormController").GetComponent<ShopWormController>();
        /// <summary>
        /// Waits up to 10 seconds for the text anywhere on the screen.
        /// </summary>
        static bool Says(string text) => Until(() => Screen().Contains(text), 10);

        [Fact]
        public void ListsOwnedTypesFirstInspectsOneAndLeaves()
        {
            OpenShop();
            // Row 0 is the owned first type: it has no lock, and rows 1 to 3 show the label for
            // types not yet summoned.
            Assert.Equal("蘑菇虫 Mushroom", Text(SP + "/WormInfoPanel/Name"));
            Assert.False(Active(Rows + "0/Lock"));
            Assert.Equal(new[] { "未召唤", "未召唤", "未召唤" }, new[] { 1, 2, 3 }.Select(i => Text(Rows + i + "/Text")));

            Click(Rows + "2");
            // One frame is stepped so the info panel refreshes before its texts are read.
            Engine.Step();
            Assert.Equal("闪电虫 Thunder", Text(SP + "/WormInfoPanel/Name"));
            Assert.Equal("雷电族", Text(SP + "/WormInfoPanel/Race"));
            Assert.Equal("鹰眼|奖励", Texts(SP + "/SkillPanel"));
            Assert.Matches("^速度\\d+\\|身长\\d+\\|身宽\\d+\\|吸力\\d+$", Texts(SP + "/PropertyPanel"));
            // The preview worm is the chosen type; it crawls (slowly: not owned yet).
            var worm = Preview.CameraWorm;
            // Row index 2 shows worm type 3, since type 1 sits in row 0.
            Assert.Equal(3, worm.GetWormTypeId());
            float x = worm.X, y = worm.Y;
            Wait(1);
            // A second of running must move the preview worm from its recorded position.
            Assert.True(worm.X != x || worm.Y != y);
            Assert.True(Active("WormLayer/Worm(Clone)"));

            Click(SP + "/WormInfoPanel/Detail");
            // The detail panel counts as open when its Nav's y scale reaches 1 and as closed when
            // it falls back to 0.
            Assert.True(Until(() => Find(Detail + "Nav").transform.localScale.y == 1));
            Assert.Equal("闪电虫", Text(Detail + "Content/Hero/WormIcon/WormName"));
            Assert.Equal("50", Text(Detail + "Content/Hero/Property/ChuShi/Text"));
            // The first Return closes the detail and stays in the shop; the second leaves for the
            // home screen.
            Click(SP + "/Return");
            Assert.True(Until(() => Find(Detail + "Nav").transform.localScale.y == 0));
            Assert.Equal("Shop", Engine.ActiveScene);
            Click(SP + "/Return");
            Assert.True(Until(() => Engine.ActiveScene == "ready"));
        }

        [Fact]
        public void InspectsAnUnownedTypeInTheOpenDetailWithNoWormOwned()
        {
            // Every worm is removed from the record before the restart, so the user owns none.
            OpenShop(u => { foreach (var w in St.WormsOf(u)) St.Worms.Remove(w.id); });
            Click(SP + "/WormInfoPanel/Detail");
            // Half a second lets the detail open before another row is chosen.
            Wait(0.5f);
            Click(Rows + "3");
            Engine.Step();
            Assert.Equal("幽灵虫 Ghost", Text(SP + "/WormInfoPanel/Name"));
            // The open detail follows the new choice and shows the starting value of type 4, 100.
            Assert.Equal("100", Text(Detail + "Content/Hero/Property/ChuShi/Text"));
        }

        [Fact]
        public void UnlocksAWormWithItsAndUniversalShards()
        {
            // The counter shows 15 against a cost of 10, and the dialog names 5 of the type's own
            // shards, so 10 universal shards cover the other 5. Confirming spends 5 of each,
            // leaving 0 and 5, as the asserts check.
            OpenShop(u => u.count["universal_shard"] = 10);
            Click(Rows + "1");
            Assert.True(Until(() => Text(Up + "worm_suipian/suipian") == "碎片15/10"));
            string stats = Texts(SP + "/PropertyPanel");
            Click(Up + "Upgrade");
            Assert.True(Says("您现在只有5个该英雄的碎片，确定额外使用5个万能碎片购买该虫子吗？"), Screen());
            Click("MainCanvas/CancleDialog(Clone)/Confirm");
            // Once the type is owned, its row no longer has a status text, so Text returns null.
            Assert.True(Until(() => MyWorm(2) != null && Text(Rows + "1/Text") == null));
            Assert.Equal(0, Me.resources["shard_worm_2"]);
            Assert.Equal(5, Me.count["universal_shard"]);
            // The bought worm, now second in the list, stays chosen, with its own stats.
            Assert.Equal("火焰虫 Fire", Text(SP + "/WormInfoPanel/Name"));
            Assert.Equal(stats, Texts(SP + "/PropertyPanel"));
        }

        [Fact]
        public void UnlockIsRefusedWithoutEnoughShards()
        {
            OpenShop();
            Click(Rows + "2");
            // With no shards the counter reads 0 against a cost of 20 and is coloured red.
            Assert.True(Until(() => Text(Up + "worm_suipian/suipian") == "碎片0/20"));
            Assert.Equal(Color.red, Find(Up + "worm_suipian/suipian").GetComponent<Text>().color);
            Click(Up + "Upgrade");
            // After a second there is still no worm of type 3 and its row still shows the
            // not-summoned label.
            Wait(1);
            Assert.Null(MyWorm(3));
            Assert.Equal("未召唤", Text(Rows + "2/Text"));
        }

        [Fact]
        public void RaisesAnOwnedWormsStarLevel()
        {
            // Exactly 10 shards of type 1 meet the cost of 10, so the star upgrade goes through.
            OpenShop(u => u.resources["shard_worm_1"] = 10);
            Assert.True(Until(() => Text(Up + "worm_suipian/suipian") == "碎片10/10"));
            Click(Up + "Upgrade");
            // The success panel shows the new value 50 beside the old 10 and a 20% entry; the
            // record reaches star 2, the preview's Hp becomes 50 and row 0's icon changes to
            // star2.
            Assert.True(Until(() => Text(SP + "/UpgradeSuccess/LengthUpgrade/UpgradeText") == "50"), Screen());
            Assert.Equal("10", Text(SP + "/UpgradeSuccess/LengthUpgrade/Text"));
            Assert.Equal("20%", Text(SP + "/UpgradeSuccess/Fuhuo/UpgradeText"));
            Assert.Equal(2, MyWorm(1).star_level);
            Assert.Equal(50u, Preview.CameraWorm.Hp);
            Assert.Equal("star2", Find(Rows + "0/StarIcon").GetComponent<Image>().sprite.name);
        }

        /// <summary>Opens the changing room, previews skin item n of the chosen worm and presses the change button.</summary>
        static void ChooseSkin(int n)
        {
            // Item n only becomes clickable once the changing room's list is active.
            Click(SP + "/ChangeClothes");
            Assert.True(Until(() => Active(Skins + n)));
            Click(Skins + n);
            Click(SP + "/ChangePanel/SkinInfo/ChangeBtn");
        }

        [Fact]
        public void BuysASkinWithDiamondsAndEquipsTheFreeOneAgain()
        {
            OpenShop();
            Click(SP + "/ChangeClothes");
            Assert.True(Until(() => Active(Skins + "1")));
            Click(Skins + "1");
            // Item 1 previews skin 102 at a price of 100.
            Assert.Equal(102, Preview.CameraWorm.skin.id);
            Assert.Equal("100", Text(SP + "/ChangePanel/SkinInfo/price/Text"));
            Click(SP + "/ChangePanel/SkinInfo/ChangeBtn");
            Assert.True(Until(() => MyWorm(1).skin_id == 102));
            Assert.Contains(102, Me.skins);
            // Paying 100 brings the diamonds down from 300 to 200, and skin 102 joins the owned
            // skins.
            Assert.Equal(200, Me.gold_balance);

            // Item 0 puts skin 101 back on the worm.
            ChooseSkin(0);
            Assert.True(Until(() => MyWorm(1).skin_id == 101));
        }

        [Fact]
        public void BuysASkinWithItsShards()
        {
            // Twenty shards of skin 102 pay for it, so the shards drop to 0 and the diamonds stay
            // at 300.
            OpenShop(u => u.resources["shard_skin_102"] = 20);
            ChooseSkin(1);
            Assert.True(Until(() => MyWorm(1).skin_id == 102));
            Assert.Equal(0, Me.resources["shard_skin_102"]);
            Assert.Equal(300, Me.gold_balance);
        }

        [Fact]
        public void SkinIsRefusedWithoutEnoughDiamonds()
        {
            // 50 diamonds fall short of the 100 price: the refusal shows, skin 102 is not added
            // and the worm keeps 101.
            OpenShop(u => u.gold_balance = 50);
            ChooseSkin(1);
            Assert.True(Says("钻石不足！"), Screen());
            Assert.DoesNotContain(102, Me.skins);
            Assert.Equal(101, MyWorm(1).skin_id);
        }

        [Fact]
        public void PlaysASkillVideoToItsEndAndClosesIt()
        {
            OpenShop();
            Click(SP + "/WormInfoPanel/Detail");
            Wait(0.5f);
            Click(Detail + "Nav/SkillDes");
            Assert.Equal("加速", Text(Detail + "Content/Skill/skill1/SkillName"));
            Click(Detail + "Content/Skill/skill1/video1/play1");
            // While the video plays, the shop panel is hidden and only Close shows; Again appears
            // when the video ends.
            Assert.False(Active(SP));
            Assert.True(Active("MainCanvas/VideoLayout") && Active("MainCanvas/Close") && !Active("MainCanvas/Again"));
            Assert.True(Until(() => Active("MainCanvas/Again")));
            Click("MainCanvas/Again");
            Assert.False(Active("MainCanvas/Again"));
            // Closing the video brings the shop panel back and hides the video layout.
            Click("MainCanvas/Close");
            Assert.True(Active(SP));
            Assert.False(Active("MainCanvas/VideoLayout"));
        }

        [Fact]
        public void MoreShardsLeadsToTheHomeScreensShopOrChests()
        {
            OpenShop();
            Click(Up + "BuySuiPian");
            // The Cancel button leads to the home screen's goods panel on page 0.
            Click("MainCanvas/ShopPanel/CancleDialog(Clone)/Cancle");
            Assert.True(Until(() => Active("MainCanvas/GoodsPanel")), Screen());
            Assert.Equal(0, NewIndexManager.CURRENTPAGE);

            Click("MainCanvas/IndexPanel/BackgroundLayer/Background_1/Summon");
            Assert.True(Until(() => Engine.ActiveScene == "Shop" && Active(Up + "BuySuiPian")));
            Click(Up + "BuySuiPian");
            // The Confirm button leads to the ChouJiang panel instead.
            Click("MainCanvas/ShopPanel/CancleDialog(Clone)/Confirm");
            Assert.True(Until(() => Active("MainCanvas/ChouJiang")), Screen());
        }

        /// <summary>The guide's first visit: its summon pages turn both ways; after the last the finger points along the
        /// list to its fifth row.</summary>
        [Fact]
        public void GuideTurnsTheSummonPagesThenPointsAtTheFifthRow()
        {
            // Boot(false) sets a new device id without loading the first scene.
            // GuestLogin(sameDevice: true) reuses that id and adds no worm, so the account starts
            // owning none.
            Boot(false);
            GuestLogin(sameDevice: true);   // a new account, owning no worm yet
            // The guide's supply of universal shards is taken, then its finger leads to the shop.
            const string A = "MainCanvas/IndexPanel/GuidanceAlert/";
            // The guide's alert goes Next, then Get, and then a dialog's button must be pressed
            // before Summon.
            Assert.True(Until(() => Active(A + "Next")), Screen());
            Click(A + "Next");
            Assert.True(Until(() => Active(A + "Get")), Screen());
            Click(A + "Get");
            Assert.True(Until(() => Active("MainCanvas/DialogPanel(Clone)/Button")), Screen());
            Click("MainCanvas/DialogPanel(Clone)/Button");
            Click("MainCanvas/IndexPanel/BackgroundLayer/Background_1/Summon");
            const string H = "MainCanvas/SummonPanel(Clone)/";
            Func<string> page = () => Find(H + "img").GetComponent<Image>().sprite.name;
            // The shop must list five rows while the summon panel is on its first page, with only
            // nextStep showing.
            Assert.True(Until(() => Find(SP + "/ScrollPanel/Content")?.transform.childCount == 5 && Active(H + "nextStep") && !Active(H + "lastStep")), Screen());
            Click(H + "nextStep");
            // Turning forward and back returns to step 1 with lastStep hidden again.
            Assert.Equal("summon_step2", page());
            Click(H + "lastStep");
            Assert.True(page() == "summon_step1" && !Active(H + "lastStep"));
            // Three more presses from the first page take the panel past its last page; it closes
            // and the finger appears in the shop.
            for (int i = 0; i < 3; i++) Click(H + "nextStep");
            Assert.True(Until(() => !Active("MainCanvas/SummonPanel(Clone)") && Active(SP + "/finger(Clone)")), Screen());
            // The first row, chosen, is summoned with the guide's ten universal shards: the guide goes on.
            Click(SP + "/UpgradePanel/Upgrade");
            // The guide moves on to step 5 and shows its Done alert.
            Assert.True(Until(() => PlayerPrefsMgr.GuidanceStep == 5 && Active(SP + "/GuidanceAlert/Done")), Screen());
        }
    }
}

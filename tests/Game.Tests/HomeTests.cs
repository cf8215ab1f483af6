/*
 * Runs the home screen ("ready") against the in-process game server, one xUnit test per panel,
 * driving it by clicks, typing, drags and scene loads. Each test starts from a fresh guest login,
 * and setup changes to that guest's record are made under a lock on the server state. Results are
 * checked both on screen and in the server's users, mails, notices, feedback and bills. Every
 * Error or Exception Unity logs during a test is collected, and most tests end by asserting that
 * there were none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>The home screen ("ready") panels, each opened and used as a person would.</summary>
    public class HomeTests : IDisposable
    {
        /// <summary>
        /// Scene paths that many tests build on; BG1 and BG2 are the two pages of the home
        /// background, which a drag moves between.
        /// </summary>
        const string IP = "MainCanvas/IndexPanel", BG1 = IP + "/BackgroundLayer/Background_1", BG2 = IP + "/BackgroundLayer/Background_2";
        /// <summary>
        /// One list per test instance, filled by OnLog; xUnit builds a new instance for each test,
        /// so one test's errors do not leak into another.
        /// </summary>
        readonly List<string> errors = new List<string>();

        /// <summary>
        /// Subscribes when the test starts and unsubscribes in Dispose, which xUnit calls after the
        /// test; without that, a finished instance would keep receiving logs and never be
        /// collected.
        /// </summary>
        public HomeTests() { Application.logMessageReceived += OnLog; }
        public void Dispose() { Application.logMessageReceived -= OnLog; }
        void OnLog(string message, string stack, LogType type)
        {
            // Keeps only the first line of the stack trace, so the failure message names where
            // each error came from without the whole trace.
            if (type == LogType.Error || type == LogType.Exception) errors.Add(message + " @ " + stack?.Split('\n').FirstOrDefault()?.Trim());
        }
        /// <summary>
        /// The collected errors, one per line, become the failure message, so a failure shows every
        /// error logged.
        /// </summary>
        void NoErrors() { Assert.True(errors.Count == 0, string.Join("\n", errors)); }

        /// <summary>
        /// The shared server instance; ServerState's own Locked helper takes lock(this) on it, so
        /// locking St here shuts out the match side and the REST routes while a test changes data.
        /// </summary>
        static ServerState St => Play.Server;
        /// <summary>
        /// Looks up the server record of the uid the client stored at login; indexing a Dictionary
        /// throws if that uid is missing.
        /// </summary>
        static User Me => St.Users[PlayerPrefsMgr.Uid];
        /// <summary>
        /// Runs a change to the current user under the server lock, so it cannot interleave with a
        /// request being served.
        /// </summary>
        static void OnServer(Action<User> change) { lock (St) change(Me); }

        /// <summary>A new device logs in as a guest; unless the guide is wanted, the player has finished it and comes back home.</summary>
        static void Home(Action<User> setup = null, bool guide = false)
        {
            // Each call logs in as a new guest, so every test starts with a new user's defaults
            // from NewUser: 5000 candy, 300 diamonds and three mails.
            GuestLogin();
            // With the guide wanted, the setup and the finished-guide step are skipped, so the
            // home screen opens at the start of the guide.
            if (guide) return;
            if (setup != null) OnServer(setup);
            // -1 marks the guide as finished, so the home screen opens without the guidance
            // overlay.
            PlayerPrefsMgr.GuidanceStep = -1;
            Do("load ready");
            // Waiting for the nickname from the server shows the profile has loaded; on timeout,
            // the screen's text becomes the failure message.
            Assert.True(Until(() => Text(IP + "/User/Nickname") == Me.nickname), Screen());
        }
        /// <summary>Taps and lets a moment pass, as between two taps of a finger (a panel opened starts and wires its buttons).</summary>
        static void Open(string button) { Click(button); Wait(0.1f); }
        /// <summary>
        /// Waits up to 10 s for the message anywhere in the screen's text, since replies from the
        /// server arrive over later frames.
        /// </summary>
        static bool Says(string message) => Until(() => Screen().Contains(message), 10);
        /// <summary>Presses a button of the dialog that shows the message.</summary>
        static void Answer(string message, string button = "Button")
        {
            // Takes the first active Text whose text matches exactly; First throws if none
            // matches, which fails the test.
            var text = Engine.LiveObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Text>()).First(t => t != null && t.text == message);
            // The button is looked up as a sibling of the message text, under the same parent.
            ExecuteEvents.Click(text.transform.parent.Find(button).gameObject);
            // One frame is stepped so the dialog's click handler has run before the test goes on.
            Engine.Step();
        }
        /// <summary>
        /// Returns -1 for a missing path, so an absent list is told apart from an empty one (0).
        /// </summary>
        static int Count(string path) => Find(path)?.transform.childCount ?? -1;
        /// <summary>
        /// Null when the Image has no sprite, which lets a comparison fail instead of throwing.
        /// </summary>
        static string Sprite(string path) => Find(path).GetComponent<Image>().sprite?.name;

        [Fact]
        public void HeaderBadgesAndConfigVersionReload()
        {
            // Twelve day kills let the daily kill mission count as done, which lights the task
            // badge checked below.
            Home(u => u.count["day_kill_sum"] = 12);
            // A new user has 0 xp; Level rounds (0/1.1)^(1/2.8) down to 0 and raises it to the
            // minimum of 1, hence "Lv1".
            Assert.Equal("Lv1", Text(IP + "/User/Grade"));
            Assert.Equal("5000", Text(IP + "/Candy/CandyNum"));
            Assert.Equal("300", Text(IP + "/Crystal/CrystalNum"));
            Assert.Equal("Mushroom", Sprite(IP + "/User/Avatar/Image"));
            // unread mails, announcements never read here, a daily mission ready to claim
            Assert.True(Until(() => Active(BG1 + "/Mail/New") && Active(IP + "/notice/notice_tips") && Active(BG1 + "/About/task_tip")));
            // the server's configuration has changed since it was loaded: the 20 s poll goes back to loading
            ConfigManager.allConfigVersion = "0";
            // The poll runs every 20 s, so 30 s leaves room for one poll after the version was
            // changed.
            Assert.True(Until(() => Engine.ActiveScene == "Loading", 30));
            NoErrors();
        }

        [Fact]
        public void FreshInstallWithNoAnnouncements()
        {
            // A copy of the notices, made inside the setup so it can be restored; it stays null if
            // login fails before the setup, and then nothing is restored.
            List<GameServer.Notice> all = null;
            try
            {
                // Only announcements are removed; the activity notice stays, so the badge must
                // depend on announcements alone.
                Home(u => { all = St.Notices.ToList(); St.Notices.RemoveAll(n => n.sence == "announcement"); });
                // Two seconds gives a notice fetch time to come back before the absence of the
                // badge is checked.
                Wait(2);
                Assert.False(Active(IP + "/notice/notice_tips"));
                NoErrors();
            }
            finally { if (all != null) lock (St) { St.Notices.Clear(); St.Notices.AddRange(all); } }
        }

        [Fact]
        public void NoticesThenDailySignInWithTheMonthReward()
        {
            Home();
            const string N = "MainCanvas/NoticePanel", S = "MainCanvas/SignInPanel";
            // not signed today: the notices open by themselves
            Assert.True(Until(() => Text(N + "/notice/NoticeContent/title") == "服务器维护公告"));
            // Two announcements remain once the activity notice is left out of this tab.
            Assert.Equal(2, Count(N + "/notice/ScrollRect/Content"));
            Click(N + "/notice/ScrollRect/Content/1");
            Assert.Equal("新英雄上线", Text(N + "/notice/NoticeContent/title"));
            Click(N + "/NoticeTab");
            // Each announcement read writes one "noticeId" entry to notice.txt; splitting on the
            // key yields one more piece than it has matches, hence Length - 1.
            Assert.Equal(2, File.ReadAllText(Path.Combine(Application.persistentDataPath, "notice.txt")).Split("noticeId").Length - 1);
            Click(N + "/ActivityTab");
            Assert.Equal("1 / 1", Text(N + "/game_activity/page"));
            Click(N + "/Close");
            Assert.False(Active(IP + "/notice/notice_tips"));
            // then the month's check-in: one cell per day's reward
            Assert.True(Until(() => Count(S + "/ScrollRect/Content") == 7 && Text(S + "/btn_sign/Text") == Localization.Instance.BtnTextGet));
            // a second tap before the reply: the server takes one sign-in and refuses the other
            Click(S + "/btn_sign");
            // The second tap is made before the first reply arrives, so both requests reach the
            // server, which must accept exactly one.
            Click(S + "/btn_sign");
            Assert.True(Says(Localization.Instance.SignSuccess));
            Assert.True(Says(Localization.Instance.AlreadySign));
            // the first day's reward
            Assert.True(Until(() => Me.balance == 5200));
            Assert.Equal(1, Me.count["month_signin_count"]);
            NoErrors();
        }

        [Fact]
        public void MailboxReadClaimDelete()
        {
            // The three welcome mails from NewUser are the whole mailbox.
            Home();
            const string E = "MainCanvas/EmailPanel", L = E + "/ScrollRect/Content";
            Open(BG1 + "/Mail");
            // The newest mail, the last one NewUser adds, is selected and needs no claim button
            // because it has no attachments.
            Assert.True(Until(() => Count(L) == 3 && Text(E + "/title") == "比赛规则"));
            Assert.False(Active(E + "/btn_accept"));
            Click(L + "/1");
            Assert.Equal("新手礼包", Text(E + "/title"));
            Assert.Equal("500", Text(E + "/reward/candy/nums"));
            Assert.Equal("50", Text(E + "/reward/crystal/nums"));
            Click(E + "/btn_accept");
            // Claiming the starter pack adds its 500 candy and 50 diamonds: 5000 + 500 = 5500 and
            // 300 + 50 = 350.
            Assert.True(Until(() => Text(IP + "/Candy/CandyNum") == "5500" && Text(IP + "/Crystal/CrystalNum") == "350"));
            // the list is read again with the newest selected; delete it
            Assert.True(Until(() => Text(E + "/title") == "比赛规则"));
            // Deletes the selected newest mail, leaving two.
            Click(E + "/btn_delete");
            Assert.True(Until(() => Count(L) == 2));
            // The server now holds the welcome mail unclaimed (receive 0) and the starter pack
            // claimed (receive 1).
            Assert.Equal(new[] { "欢迎来到虫虫世界 0", "新手礼包 1" }, St.Mails.Where(m => m.uid == Me.uid).Select(m => m.title + " " + m.receive).ToArray());
            // opened once empty, the box offers delete again when mail has come
            List<Mail> kept = null;
            // Takes every mail of this user off the server, so the box reopens empty, and keeps
            // them to put back.
            OnServer(u => { kept = St.Mails.Where(m => m.uid == u.uid).ToList(); St.Mails.RemoveAll(kept.Contains); });
            Click(E + "/Close");
            Open(BG1 + "/Mail");
            Assert.True(Until(() => Active(E + "/tipText") && !Active(E + "/btn_delete")));
            Click(E + "/Close");
            // The same mails come back, so the next opening checks recovery from the empty state.
            OnServer(u => St.Mails.AddRange(kept));
            Open(BG1 + "/Mail");
            Assert.True(Until(() => Count(L) == 2 && Active(E + "/btn_delete")));
            NoErrors();
        }

        [Fact]
        public void DailyTasksAndAchievements()
        {
            // 12 day kills complete the first daily task (shown as 12/10); 60 total kills complete
            // the first achievement.
            Home(u => { u.count["day_kill_sum"] = 12; u.count["kill_sum"] = 60; });
            const string T = "MainCanvas/TaskPanel", D = T + "/ScrollRect/Content/", A = T + "/ScrollRect2/Content/";
            Click(BG1 + "/About");
            // the achievements tab looked at before the lists arrive still shows them later
            Do("frames 1");
            Click(T + "/AllTab");
            Click(T + "/DayTab");
            Assert.True(Until(() => Count(T + "/ScrollRect/Content") == 3 && Text(D + "0/LoadProgress/Text") == "12/10"));
            Assert.False(Active(D + "1/Button"));
            Click(D + "0/Button");
            Assert.True(Says("领取成功！"));
            // The daily reward raises candy from 5000 to 5500.
            Assert.True(Until(() => Text(IP + "/Candy/CandyNum") == "5500"));
            Click(T + "/AllTab");
            Assert.True(Until(() => Count(T + "/ScrollRect2/Content") == 3 && Text(A + "0/title") == "初露锋芒"));
            Click(A + "0/Button");
            // claimed: the next achievement of the chain shows up
            Assert.True(Until(() => Text(A + "0/title") == "身经百战" && Active(T + "/achievement")));
            // The achievement reward goes to the universal_shard counter, which starts at 0.
            Assert.Equal(10, Me.count["universal_shard"]);
            NoErrors();
        }

        [Fact]
        public void ProfileRenameAndAvatar()
        {
            Home();
            const string P = "MainCanvas/PersonPanel", C = P + "/ChangeNamePanel";
            Open(IP + "/User");
            Assert.True(Until(() => Text(P + "/Panel/user_name") == Me.nickname && Text(P + "/Panel/user_level") == "Lv1"));
            Click(P + "/Panel/btn_change_name");
            // An empty name is rejected on the client.
            Type(C + "/edit_name", "");
            Click(C + "/btn_confirm");
            Assert.True(Says(Localization.Instance.NameNotNull));
            // A nine-character name is rejected for its length.
            Type(C + "/edit_name", "123456789");
            Click(C + "/btn_confirm");
            Assert.True(Says(Localization.Instance.NameLength));
            // The user's own current name counts as taken.
            Type(C + "/edit_name", Me.nickname);
            Click(C + "/btn_confirm");
            Assert.True(Says(Localization.Instance.NameOccupation));
            // A refused rename must not leave the loading overlay behind.
            Assert.Null(Find("LoadingPanel(Clone)"));
            // The uid makes the new name unique among users made by other tests.
            string name = "新" + Me.uid;
            Type(C + "/edit_name", name);
            Click(C + "/btn_confirm");
            Assert.True(Says(Localization.Instance.ChangeSuccess));
            Assert.True(Until(() => Text(IP + "/User/Nickname") == name && Me.nickname == name));
            // change the avatar to another worm type
            Open(IP + "/User");
            Open(P + "/Panel/btn_change_avatar");
            // Five avatar choices are offered.
            Assert.True(Until(() => Count(P + "/ChangeAvatarPanel/ScrollRect/Content") == 5));
            Click(P + "/ChangeAvatarPanel/ScrollRect/Content/Fire");
            Click(P + "/ChangeAvatarPanel/ModifyButton");
            Assert.True(Until(() => Sprite(IP + "/User/Avatar/Image") == "Fire" && Me.avatar == "Fire"));
            NoErrors();
        }

        [Fact]
        public void LeaderboardsByModeWeekAndMonth()
        {
            // A second player, created in the setup so the board has a row below the current
            // player's.
            User other = null;
            Home(u =>
            {
                // A null e-mail makes NewUser create a guest; the random device id keeps it
                // distinct.
                other = St.NewUser(null, null, "rank-" + Guid.NewGuid().ToString("N"), "CH1021");
                foreach (var (key, mine) in new[] { ("normal_week_score_max", 9999), ("normal_month_score_max", 8888), ("ta_month_win_count", 77), ("moba_month_win_count", 66), ("moba_week_win_count", 55) })
                {
                    // The other player is always one below, so the current player is first on
                    // every board checked.
                    u.count[key] = mine; other.count[key] = mine - 1;   // above what matches of other tests credit
                }
            });
            const string R = "MainCanvas/RankPanel", I = R + "/ScrollRect/Content/";
            Open(BG1 + "/Rank");
            Assert.True(Until(() => Text(I + "0/rank_name") == Me.nickname && Text(I + "0/normal/sweet_nums") == "9999" && Text(I + "1/rank_name") == other.nickname));
            Click(R + "/Month");
            // Each tab reads a different counter, so each switch shows the value set for that mode
            // and period.
            Assert.True(Until(() => Text(I + "0/normal/sweet_nums") == "8888"));
            Click(R + "/TA");
            Assert.True(Until(() => Text(I + "0/ta/times") == "77"));
            Click(R + "/Moba");
            Assert.True(Until(() => Text(I + "0/moba/times") == "66"));
            Click(R + "/Week");
            Assert.True(Until(() => Text(I + "0/moba/times") == "55"));
            NoErrors();
        }

        [Fact]
        public void BackpackCompoundsTenShardsIntoOne()
        {
            // 25 own shards replace the 5 NewUser gives; the skin shards give the list a second
            // row.
            Home(u => { u.resources["shard_worm_2"] = 25; u.resources["shard_skin_102"] = 3; });
            const string B = "MainCanvas/Backpack", L = B + "/ScrollRect/Content/";
            Open(BG1 + "/backpage_btn");
            Assert.True(Until(() => Text(L + "0/Text") == "X 25" && Text(L + "1/Text") == "X 3"));
            Click(L + "0");
            Click(B + "/SuiPianDetailPanel(Clone)/Compound");
            Click(B + "/CompoundPanel(Clone)/compound_btn");
            // Compounding zero is refused on the client.
            Assert.True(Says("合成数量不能为0!"));
            Click(B + "/CompoundPanel(Clone)/jia");
            // One press of "jia" adds ten shards, the amount one universal shard takes.
            Assert.Equal("10", Text(B + "/CompoundPanel(Clone)/nums"));
            Click(B + "/CompoundPanel(Clone)/MaxNums");
            // MaxNums takes as many full tens as 25 allows: 2, leaving 5.
            Assert.Equal("2", Text(B + "/CompoundPanel(Clone)/price"));
            Click(B + "/CompoundPanel(Clone)/compound_btn");
            Assert.True(Says("合成成功！"));
            // the list is read again: the universal shards first
            Assert.True(Until(() => Text(L + "Backpack/Text") == "2" && Text(L + "0/Text") == "X 5"));
            Assert.Equal(2, Me.count["universal_shard"]);
            NoErrors();
        }

        [Fact]
        public void ChestDrawsWithCandyAndDiamonds()
        {
            // every worm type is owned, so a worm drawn comes as its shards
            Home(u => { foreach (int t in new[] { 2, 3, 4, 5 }) St.AddWorm(u, t); u.gold_balance = 1000; });
            // The ten-draw results are read from this list.
            const string C = "MainCanvas/ChouJiang", L = C + "/ShowGoods/TenGoodsPanel/ScrollRect/Content";
            Open(BG1 + "/Choujiang");
            // With 1000 diamonds set on the server, the diamond balance shows 1000.
            Assert.True(Until(() => Text(C + "/CandyOne/Text") == "1000" && Text(C + "/diamondIcon/Text") == "1000"));
            Click(C + "/CandyTen");
            // A ten-draw with candy costs more than the 5000 on hand, and Charge turns that down
            // with the candy error.
            Assert.True(Says("糖果不足！"));
            Click(C + "/CandyOne");
            // A single candy draw takes 1000, leaving 4000.
            Assert.True(Until(() => Active(C + "/ShowGoods/OneGoodsPanel") && Text(C + "/candyIcon/Text") == "4000"));
            Click(C + "/ShowGoods");
            Click(C + "/DiamondTen");
            // Every prize has to show an "X n" count, as shards do; 20 s leaves time for the draw
            // to finish showing.
            Assert.True(Until(() => Count(L) == 10 && Find(L).transform.Cast<Transform>().All(i => Text(Example.Commands.PathOf(i.gameObject) + "/Text")?.StartsWith("X ") == true), 20));
            // The ten-draw took 900 diamonds: 1000 - 900 = 100, shown both in the chest and in the
            // header.
            Assert.Equal("100", Text(C + "/diamondIcon/Text"));
            Assert.Equal("100", Text(IP + "/Crystal/CrystalNum"));
            // Four worms added in setup plus the one the guest started with; a drawn worm came as
            // shards, so the count stays at five.
            Assert.Equal(5, St.WormsOf(Me).Count);
            Click(C + "/ShowGoods");
            Click(C + "/DiamondTen");
            // The 100 left is short of another ten-draw, so Charge refuses with the diamond error.
            Assert.True(Says("钻石不足！"));
            NoErrors();
        }

        [Fact]
        public void TimedShardShopAndDiamondToCandy()
        {
            Home();
            const string G = "MainCanvas/GoodsPanel", L = G + "/ScrollRect/Content", X = "MainCanvas/ExchangePanel(Clone)";
            Open(BG1 + "/Shop");
            Assert.True(Until(() => Count(L) == 4 && Text(G + "/Refresh/Text") == "20"));
            // The shop page was just created, so fewer than six hours remain.
            Assert.StartsWith("5小时59分", Text(G + "/tvLeftTime"));
            // A short wait lets the list items wire their click handlers before the first is
            // tapped.
            Wait(0.1f);
            ExecuteEvents.Click(Find(L).transform.GetChild(0).gameObject);
            Assert.True(Until(() => Text("MainCanvas/shardPanel(Clone)/num") == "20"));
            Assert.EndsWith("碎片", Text("MainCanvas/shardPanel(Clone)/title"));
            Wait(0.1f);
            Click("MainCanvas/shardPanel(Clone)/Buy");
            Assert.True(Says(Localization.Instance.BuySuccess));
            // read again: the good bought is marked sold
            Assert.True(Until(() => Text(IP + "/Crystal/CrystalNum") == "280" && Count(L) == 4 && Find(L).transform.GetChild(0).Find("Image").gameObject.activeSelf));
            Click(G + "/Refresh");
            Assert.True(Says("刷新成功"));
            // A refresh costs another 20: 280 to 260.
            Assert.True(Until(() => Text(IP + "/Crystal/CrystalNum") == "260"));
            // diamonds to candy, ten a day
            Open(IP + "/Candy");
            // All ten daily exchanges are still available, since the counter starts at 0.
            Assert.Equal("今日可用 10次", Text(X + "/userNum"));
            Assert.Equal(" 10 =        1000", Text(X + "/Exchange/Text"));
            Click(X + "/Exchange");
            Assert.True(Says(Localization.Instance.ExchangeSuccess));
            // 10 diamonds give 1000 candy: 5000 + 1000 = 6000 and 260 - 10 = 250.
            Assert.True(Until(() => Text(IP + "/Candy/CandyNum") == "6000" && Text(IP + "/Crystal/CrystalNum") == "250"));
            Open(IP + "/Candy");
            // The count of uses is read again from the server, now one lower.
            Assert.True(Until(() => Text(X + "/userNum") == "今日可用 9次"));
            NoErrors();
        }

        [Fact]
        public void BuyDiamondsPassesTheGuestAndRealNameGatesAndStaysUnpaid()
        {
            Home();
            const string B = "MainCanvas/BuyCrystalPanel(Clone)/Scroll/Viewport/Content/", R = "MainCanvas/RealName";
            Click(IP + "/Crystal");
            // Three packs are offered; the third costs ¥98.
            Assert.Equal(3, Count(B.TrimEnd('/')));
            Assert.Equal("¥98", Text(B + "3/Text"));
            Click(B + "3/Button");
            Assert.True(Says("只有实名注册用户可以购买钻石"));
            // The guest message is found as the full screen text that contains it, as the dialog
            // text can hold more than the phrase searched for.
            Answer(Screen().Split('|').First(t => t.Contains("只有实名注册用户")), "Cancle");
            // a registered player without a real name is sent to the form
            OnServer(u => u.is_guest = 0);
            Do("load ready");
            Assert.True(Until(() => Text(IP + "/User/Nickname") == Me.nickname));
            Click(IP + "/Crystal");
            Click(B + "3/Button");
            Assert.True(Says("只有实名认证用户可以购买钻石。现在去认证么？"));
            Answer("只有实名认证用户可以购买钻石。现在去认证么？", "Confirm");
            Click(R + "/Submit");
            // An empty name is rejected before anything is sent.
            Assert.True(Says("姓名不能为空！"));
            Type(R + "/Name", "张三");
            Type(R + "/IDCard", "11010119900307001X");
            Click(R + "/Submit");
            Assert.True(Says("认证成功！"));
            Answer("认证成功！");
            Assert.False(Active(R));
            // now the payment dialog; the billing side answers unpaid, so nothing is credited
            int bills = St.CashBills.Count;
            Click(B + "3/Button");
            Assert.Equal("您需要支付98RMB，请选择支付方式", Text("MainCanvas/pay(Clone)/money"));
            Click("MainCanvas/pay(Clone)/wechatpay");
            Assert.True(Until(() => St.CashBills.Count == bills + 1));
            Wait(1);
            // The bill stays unpaid, so the 300 diamonds from NewUser are unchanged a second
            // later.
            Assert.Equal(300, Me.gold_balance);
            Assert.Equal("300", Text(IP + "/Crystal/CrystalNum"));
            NoErrors();
            // where only a checked real name may buy, a checked player gets the payment dialog
            ConfigManager.realnameCheckLevel = "2";
            OnServer(u => u.realname_checked = 1);
            Do("load ready");
            Assert.True(Until(() => Text(IP + "/User/Nickname") == Me.nickname));
            Click(IP + "/Crystal");
            Click(B + "1/Button");
            Assert.Equal("您需要支付6RMB，请选择支付方式", Text("MainCanvas/pay(Clone)/money"));
        }

        [Fact]
        public void SettingsAreKeptAndRegionChosen()
        {
            Home();
            const string S = "MainCanvas/SystemConfigPanel", Row = S + "/GameSetting/Setting/", CS = "MainCanvas/ChooseService";
            Click(IP + "/SystemConfig");
            // One tap on each row turns sound and music off and record and arrow on.
            foreach (string row in new[] { "Sound", "Music", "Record", "Arrow" }) Click(Row + row);
            Assert.False(PlayerPrefsMgr.IsPlayGameAudio);
            Assert.False(PlayerPrefsMgr.IsPlayBackAudio);
            Assert.Equal(1, PlayerPrefsMgr.IsPlayGameRecord);
            Assert.Equal(1, PlayerPrefsMgr.IsPlayGameArrow);
            // the next visit shows each switch off
            Do("load ready");
            Click(IP + "/SystemConfig");
            Wait(0.1f);
            Assert.Equal("system_sound_red", Sprite(Row + "Sound/Image"));
            Assert.Equal("system_record_red", Sprite(Row + "Record/Image"));
            Assert.Equal("arrow_close", Sprite(Row + "Arrow/Image"));
            Click(S + "/MoreTab");
            Assert.Equal("自动匹配", Text(S + "/More/serviceText"));
            Click(S + "/More/Buttons/Region");
            Assert.Equal("本地", Text(CS + "/ScrollRect/Content/0/ServiceName"));
            Click(CS + "/Confirm");
            // Confirming without picking a region is refused.
            Assert.True(Says("请先选择服务器地址"));
            Click(CS + "/ScrollRect/Content/0");
            Click(CS + "/Confirm");
            Assert.Equal("本地", PlayerPrefsMgr.Region);
            Click(IP + "/SystemConfig");
            Assert.Equal("本地", Text(S + "/More/serviceText"));
            NoErrors();
        }

        [Fact]
        public void FeedbackInviteCodeShareImageAndAbout()
        {
            Home();
            const string F = "MainCanvas/SupportPanel", V = "MainCanvas/PersonPanel/VisitorPanel", S = "MainCanvas/SystemConfigPanel";
            Open(IP + "/feedback");
            Click(F + "/Submit");
            Assert.True(Says(Localization.Instance.FeedBackNotNull));
            Type(F + "/Input", "希望增加新地图");
            Click(F + "/Submit");
            Assert.True(Says(Localization.Instance.SubmitSuccess));
            // The server stores feedback as "uid: text".
            Assert.Contains(Me.uid + ": 希望增加新地图", St.Feedbacks);
            // a friend's invite code
            User friend;
            // A second guest whose uid serves as the invite code, made under the server lock.
            lock (St) friend = St.NewUser(null, null, "friend-" + Guid.NewGuid().ToString("N"), "CH1021");
            Open(IP + "/User");
            Open("MainCanvas/PersonPanel/Panel/btn_visitor");
            Click(V + "/view1/inviteView2/Submit");
            // An empty code is refused before it is sent.
            Assert.True(Says("邀请码不能为空！"));
            Type(V + "/view1/inviteView2/Code", friend.uid.ToString());
            Click(V + "/view1/inviteView2/Submit");
            Assert.True(Says("填写邀请码成功，已获得1000糖果！"));
            // The invite reward lifts candy from 5000 to 6000, and the panel switches to the
            // already-filled view.
            Assert.True(Until(() => Text(IP + "/Candy/CandyNum") == "6000" && Active(V + "/view1/alreadyView")));
            // the own code, shared with its QR image
            Click(V + "/MyTab");
            // The player's own code is their uid.
            Assert.Equal(Me.uid.ToString(), Text(V + "/view2/myCode"));
            Click(V + "/view2/Share");
            string qr = Path.Combine(Application.persistentDataPath, "QRCode");
            // Sharing writes the QR images to persistent storage; the test waits for both files.
            Assert.True(Until(() => File.Exists(Path.Combine(qr, "indexShare.png")) && File.Exists(Path.Combine(qr, "1021.png"))));
            // about
            Click(IP + "/SystemConfig");
            Click(S + "/MoreTab");
            Click(S + "/More/Buttons/About");
            Assert.True(Active(S + "/More/AboutPanel(Clone)/content"));
            Click(S + "/More/AboutPanel(Clone)/Close");
            // Closing destroys the About panel rather than hiding it.
            Assert.True(Until(() => Find(S + "/More/AboutPanel(Clone)") == null));
            NoErrors();
        }

        /// <summary>A drag across the home screen moves the background to the other page, where its effect shows.</summary>
        [Fact]
        public void DragMovesTheBackgroundToTheOtherPage()
        {
            // The first page and no slide under way, as at a fresh start (an earlier test may have cut a slide short);
            // signed in today, so no notice opens over the screen (an open panel turns the swipe off).
            Home(u => { u.signin_last_day = ServerState.Today; NewIndexManager.indexPanelTranformStatus = 1; NewIndexManager.isiTweenPlaying = false; });
            // The first page's start position; a move of one screen width shows the page changed.
            var bg = Find(BG1).transform;
            float x = bg.position.x;
            Do("drag 200 300 900 300");
            // A second drag during the slide is ignored, so the background ends one width over and
            // not back where it began.
            Do("drag 900 300 200 300");   // while it slides: ignored
            Assert.True(Until(() => bg.position.x == x + UnityEngine.Screen.width && Active(BG1 + "/Effect")), bg.position.x + " from " + x);
            // a later tap is no swipe
            Do("tap 500 300");
            // Status 2 is the second page; a tap does not slide it back.
            Assert.Equal(2, NewIndexManager.indexPanelTranformStatus);
            NoErrors();
        }

        [Fact]
        public void NewPlayerGuideOnTheHomeScreen()
        {
            // Logs in without finishing the guide, so it starts on the home screen.
            Home(guide: true);
            const string A = IP + "/GuidanceAlert";
            Assert.True(Until(() => Text(A + "/Content")?.StartsWith("这位就是新的驭虫师吗") == true));
            // While the guide runs, buttons such as Mail are turned off.
            Assert.False(Find(BG1 + "/Mail").GetComponent<Button>().enabled);
            Open(A + "/Next");
            Assert.Equal(1, PlayerPrefsMgr.GuidanceStep);
            Assert.True(Until(() => Active(A + "/Get")));
            Open(A + "/Get");
            Assert.True(Says(Localization.Instance.GetSucess));
            Assert.Equal(2, PlayerPrefsMgr.GuidanceStep);
            // The guide's supply gives 10 universal shards.
            Assert.Equal(10, Me.count["universal_shard"]);
            Assert.True(Find(BG1 + "/Summon").GetComponent<Button>().enabled);
            Answer(Localization.Instance.GetSucess);
            Assert.NotNull(Find(BG1 + "/Summon/finger(Clone)"));
            // the supply offered again once claimed: refused, the step stays
            PlayerPrefsMgr.GuidanceStep = 1;
            Find(IP).GetComponent<Guidance>().GuidanceGetReplenishment();
            Click(A + "/Get");
            Assert.True(Says(Localization.Instance.GetFail));
            Assert.Equal(1, PlayerPrefsMgr.GuidanceStep);
            Answer(Localization.Instance.GetFail);
            // back from the training ground with the fight's reward already claimed: refused, the step stays
            OnServer(u => { u.signs.Add("firstFight"); u.done[22] = "all"; });
            PlayerPrefsMgr.GuidanceStep = 7;
            Find(IP).GetComponent<Guidance>().GuidanceReadyEnterSummonToFeed();
            Click(A + "/Get");
            Assert.True(Says(Localization.Instance.GetFail));
            Assert.Equal(7, PlayerPrefsMgr.GuidanceStep);
            NoErrors();
        }

        [Fact]
        public void TimedChallengeRulesOnFirstVisitAndPriceGate()
        {
            Home();
            const string J = "MainCanvas/SJReadyPanel";
            Open(BG2 + "/Timing");
            Assert.True(Until(() => Active(J + "/SJRulePanel(Clone)") && Text(J + "/gamePrice") == "需支付 3000糖果"));
            // The first visit shows the rules and records it in SjFirst.
            Assert.Equal(1, PlayerPrefsMgr.SjFirst);
            // the challenge costs more than the player has: refused before paying
            ConfigManager.timingPrice = 6000;
            Click(J + "/StartGame");
            Assert.True(Says("余额不足！"));
            Assert.Equal(5000, Me.balance);
            NoErrors();
        }
    }
}

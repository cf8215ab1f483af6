/*
 * Exercises the room, matchmaking and timed-challenge screens end to end. Each test logs in a
 * fresh guest through Play, presses the home screen's mode buttons by hierarchy path, and waits on
 * what the scene shows. Other players are simulated by extra SocketAgent objects that link to the
 * same gate and send room requests through their own RoomRpc, so the client under test sees real
 * joins and full rooms. Server records are edited under a lock on the state before the client
 * reads them. Errors and exceptions the game logs are collected so a test can require none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>Rooms, matchmaking and the timed challenge, from the home screen's mode buttons (gate websocket).</summary>
    public class RoomTests : IDisposable
    {
        /// <summary>
        /// Panels spawned from prefabs carry Unity's (Clone) suffix in their names, while SJ is
        /// found without it; Modes ends in a slash so a button name can be appended directly.
        /// </summary>
        const string Modes = "MainCanvas/IndexPanel/BackgroundLayer/Background_2/", Chooser = "MainCanvas/ChooseGroupMode(Clone)",
            Dial = "MainCanvas/MobaRoulette(Clone)", Two = "MainCanvas/TwoGroupPanel(Clone)", Five = "MainCanvas/FiveGroupPanel(Clone)",
            Search = "MainCanvas/SearchGroupPanel(Clone)", Rules = "MainCanvas/MobaRulePanel(Clone)", SJ = "MainCanvas/SJReadyPanel";
        /// <summary>
        /// xUnit builds a new instance for each test, so this list only holds entries logged during
        /// the current test.
        /// </summary>
        readonly List<string> errors = new List<string>();

        /// <summary>
        /// The handler is added here and removed in Dispose so handlers from earlier test instances
        /// do not pile up on the static log event.
        /// </summary>
        public RoomTests() { Application.logMessageReceived += Log; }
        public void Dispose() { Application.logMessageReceived -= Log; }
        /// <summary>
        /// Only Error and Exception entries are kept, each with its stack; warnings and plain logs
        /// are ignored.
        /// </summary>
        void Log(string message, string stack, LogType type) { if (type == LogType.Exception || type == LogType.Error) errors.Add(message + "\n" + stack); }

        /// <summary>Clicks a mode button and waits for the room chooser, closing the rules that a mode's first visit shows.</summary>
        static void OpenChooser(string mode)
        {
            Click(Modes + mode);
            // The click leads either to the rules panel, which a mode shows on its first visit, or
            // straight to the chooser; waiting for either avoids assuming which one comes.
            Assert.True(Until(() => Active(Rules) || Active(Chooser)), mode + ": " + Screen());
            // Once the rules panel is closed, the following wait requires the chooser to appear.
            if (Active(Rules)) Click(Rules + "/Close");
            Assert.True(Until(() => Active(Chooser)), Screen());
        }

        /// <summary>A tap on the mask behind the chooser closes both.</summary>
        static void CloseChooser()
        {
            // The mask is its own clone behind the chooser, so the wait checks that both are gone,
            // not just the panel.
            Click("MainCanvas/BlackMask(Clone)");
            Assert.True(Until(() => !Active(Chooser) && !Active("MainCanvas/BlackMask(Clone)")));
        }

        /// <summary>Another player on the gate, through the client's own socket agent and room RPC; reports its room.</summary>
        static RoomRpc OtherPlayer(int uid, Action<GroupInfoStruct> onRoom)
        {
            // Each fake player gets its own GameObject and socket agent, kept apart from the
            // client's agent on MainCanvas.
            var agent = new GameObject("OtherPlayer" + uid).AddComponent<SocketAgent>();
            var rpc = new RoomRpc(agent);
            agent.OnLinked += (s, e) => { };
            // Raw frames are wrapped in Message and passed to the RPC's room handler, whose
            // OnRoomInfo event is what reports to onRoom.
            agent.OnMessage += b => rpc.roomMessageHandler.Handle(new Message(b));
            rpc.roomMessageHandler.OnRoomInfo += onRoom;
            // Linking comes after every handler is attached, so no message arriving on the new
            // link goes unhandled.
            agent.LinkToGateServer();
            return rpc;
        }
        /// <summary>
        /// Builds a fake player's seat request: its uid, a fixed token, the mode as a byte, an
        /// optional room id to join and the first configured region. For example, Seat(90001,
        /// GameMode.Normal, id) asks to enter the room whose id was read off the team panel.
        /// </summary>
        static SendNewPlayer Seat(int uid, GameMode mode, string roomId = null) =>
            new SendNewPlayer { uid = uid, token = "other", gameMode = (byte)mode, roomId = roomId, region = ConfigManager.serverGameRegion[0].region };

        [Fact]
        public void ModeButtonsCheckStatusThenOpenTheRoomChooser()
        {
            GuestLogin();
            OpenChooser("Online");
            // Online selects Normal mode and leaves MainCanvas's socket agent connected.
            Assert.Equal(GameMode.Normal, ConfigManager.gameMode);
            Assert.True(Find("MainCanvas").GetComponent<SocketAgent>().IsConnected());
            CloseChooser();

            // With Moba switched off, the Moba button shows a waiting panel instead of the
            // chooser, and one click on that panel dismisses it.
            ConfigManager.mobaEnable = "0";
            Click(Modes + "Moba");
            Assert.True(Until(() => Active("MainCanvas/MobaWaiting(Clone)")), Screen());
            Click("MainCanvas/MobaWaiting(Clone)");
            Assert.True(Until(() => !Active("MainCanvas/MobaWaiting(Clone)")));
            // Switching Moba back on lets the same button open the chooser in Moba mode; Challenge
            // then selects TA.
            ConfigManager.mobaEnable = "1";
            OpenChooser("Moba");
            Assert.Equal(GameMode.Moba, ConfigManager.gameMode);
            CloseChooser();
            OpenChooser("Challenge");
            Assert.Equal(GameMode.TA, ConfigManager.gameMode);
            Assert.Empty(errors);
        }

        [Fact]
        public void GateLinkTriesTheNextServerAndGivesUpAfterTenSeconds()
        {
            GuestLogin();
            // Port 1 on the loopback address serves as a gate that refuses connections; the real
            // gate address is saved first so it can be put back.
            string gate = ConfigManager.serverGate[0], closed = "ws://127.0.0.1:1/gate";
            ConfigManager.serverGate = new[] { closed };
            Click(Modes + "Online");
            // With only the closed gate listed, the broken-network text must appear within 15
            // seconds, and no RoomController or loading panel may be left behind.
            Assert.True(Until(() => Screen().Contains(Localization.Instance.NetBreak), 15), Screen());
            Assert.Null(Find("MainCanvas").GetComponent<RoomController>());
            Assert.False(Active("MainCanvas/LoadingPanel(Clone)"));

            // With the closed gate first and the real one second, the chooser still opens, which
            // shows that the link moves on to the next entry.
            ConfigManager.serverGate = new[] { closed, gate };
            OpenChooser("Online");
            Assert.Empty(errors);
        }

        [Fact]
        public void SoloQueueShowsTheDialCancelsAndLoadsTheGameWithItsKey()
        {
            GuestLogin();
            OpenChooser("Online");
            Click(Chooser + "/Single");
            Assert.True(Until(() => Active(Dial)), Screen());
            // The dial shows its search text as soon as it opens.
            Assert.Equal("搜寻对手...", Text(Dial + "/Alert/Text"));
            Click(Dial + "/Cancel");
            // Cancelling makes the queue fail: the expected text appears and the dial closes.
            Assert.True(Until(() => Screen().Contains("排队失败！")), Screen());
            Assert.False(Active(Dial));

            OpenChooser("Online");
            Click(Chooser + "/Single");
            Assert.True(Until(() => Engine.ActiveScene == "GameScene", 30), Screen());
            Assert.Equal("ws://127.0.0.1:" + Example.Start.Server.Port + "/game", ConfigManager.gameAddr);
            Assert.Equal(GameMode.Normal, ConfigManager.gameMode);
        }

        [Fact]
        public void CreatedRoomsShowTheTeamPanelsStartAndLeave()
        {
            GuestLogin();
            // The test user's nickname is saved here to check the first seat in both panels.
            string me = ConfigManager.user.nickname;
            OpenChooser("Online");
            Click(Chooser + "/Create");
            Assert.True(Until(() => Active(Two)), Screen());
            Assert.Equal(me, Text(Two + "/Member1/name"));
            Assert.Equal("等待队友加入", Text(Two + "/Member2/name"));
            // The creator's Enter button is enabled; a joiner's is disabled, as the join test
            // checks.
            Assert.True(Find(Two + "/Enter").GetComponent<Button>().enabled);
            // The part after the first colon of the room number text is used as the room id.
            string id = Text(Two + "/GroupNumber").Split(':')[1];
            // A fake player joins by that id; its room callback ignores the info because the check
            // reads the second seat's name.
            OtherPlayer(90001, g => { }).JoinRoom(Seat(90001, GameMode.Normal, id));
            // The expected name is player followed by the uid, here player90001.
            Assert.True(Until(() => Text(Two + "/Member2/name") == "player90001"), Texts(Two));
            Click(Two + "/Exit");
            Assert.True(Until(() => !Active(Two) && !Active("MainCanvas/BlackMask(Clone)")));

            // TA: three of the five seats; starting queues the team, cancelling brings the panel back
            OpenChooser("Challenge");
            Click(Chooser + "/Create");
            Assert.True(Until(() => Active(Five)), Screen());
            Assert.Equal(me, Text(Five + "/Member1/name"));
            Assert.Equal("等待队友加入", Text(Five + "/Member3/name"));
            // The TA panel shows three seats, so the fourth member has no active name.
            Assert.False(Active(Five + "/Member4/name"));
            // Starting the team hides the panel behind the dial; cancelling the dial brings the
            // panel back.
            Click(Five + "/Enter");
            Assert.True(Until(() => Active(Dial)), Screen());
            Assert.False(Active(Five));
            Click(Dial + "/Cancel");
            Assert.True(Until(() => Active(Five) && !Active(Dial)), Screen());
            Click(Five + "/Exit");
            Assert.True(Until(() => !Active(Five)));
            Assert.Empty(errors);
        }

        [Fact]
        public void JoiningByIdRefusesAFullRoom()
        {
            GuestLogin();
            string full = null, open = null;
            // full ?? keeps only the first room id reported, so a later update, such as the one
            // sent after the join, cannot overwrite it.
            var a = OtherPlayer(90011, g => full = full ?? g.roomInfo.id);
            a.CreateRoom(Seat(90011, GameMode.Normal));
            // This player only creates a room, so any update it gets carries the id of the room
            // that stays open.
            OtherPlayer(90013, g => open = g.roomInfo.id).CreateRoom(Seat(90013, GameMode.Normal));
            Assert.True(Until(() => full != null && open != null));
            int seated = 0;
            // A third fake player joins full; the test waits until the room reports two players
            // seated before the client tries it.
            OtherPlayer(90012, g => seated = g.playersInfo.Length).JoinRoom(Seat(90012, GameMode.Normal, full));
            Assert.True(Until(() => seated == 2));

            OpenChooser("Online");
            Click(Chooser + "/Join");
            Type(Search + "/RoomId", full);
            Click(Search + "/Search");
            // The refusal text appears and the search panel stays open for another id.
            Assert.True(Until(() => Screen().Contains("房间人数已满")), Screen());
            Assert.True(Active(Search));

            Type(Search + "/RoomId", open);
            Click(Search + "/Search");
            // Joining the open room swaps the search panel for the team panel with the creator in
            // seat 1, the test user in seat 2 and Enter disabled.
            Assert.True(Until(() => Active(Two) && !Active(Search)), Screen());
            Assert.Equal("player90013", Text(Two + "/Member1/name"));
            Assert.Equal(ConfigManager.user.nickname, Text(Two + "/Member2/name"));
            Assert.False(Find(Two + "/Enter").GetComponent<Button>().enabled);
            Assert.Empty(errors);
        }

        [Fact]
        public void RulesAndHelpPagesTurnAndClose()
        {
            GuestLogin();
            Click(Modes + "Explain");
            Click("MainCanvas/PlayExplain(Clone)/bg/Close");
            Assert.True(Until(() => !Active("MainCanvas/PlayExplain(Clone)")));

            Click(Modes + "BasicPlay");
            // The current rules page is read from the sprite name on the Page image.
            Func<string> page = () => Find(Rules + "/Page").GetComponent<Image>().sprite.name;
            Assert.Equal("basic_rule1", page());
            // Left is hidden on the first page and Right on the second, so the basic rules have
            // two pages.
            Assert.False(Active(Rules + "/Left"));
            Click(Rules + "/Right");
            Assert.Equal("basic_rule2", page());
            Assert.False(Active(Rules + "/Right"));
            Click(Rules + "/Left");
            Assert.Equal("basic_rule1", page());
            Click(Rules + "/Close");
            Assert.True(Until(() => !Active(Rules)));

            Click(Modes + "FightHelp");
            Assert.True(Active("MainCanvas/FightHelp"));
            Click("MainCanvas/FightHelp/Close");
            Assert.False(Active("MainCanvas/FightHelp"));

            // the timed challenge shows its rules on the first visit
            Click(Modes + "Timing");
            // The timed challenge's rules panel is spawned under SJ rather than under MainCanvas.
            const string sjRules = SJ + "/SJRulePanel(Clone)";
            Assert.True(Until(() => Active(sjRules)), Screen());
            Assert.True(Active(sjRules + "/Rule1") && !Active(sjRules + "/Rule2"));
            Wait(0.1f); // its buttons are wired when it starts
            Click(sjRules + "/Right");
            Assert.True(Active(sjRules + "/Rule2") && !Active(sjRules + "/Rule1"));
            Click(sjRules + "/Close");
            Assert.True(Until(() => !Active(sjRules) && !Active(SJ + "/BlackMask(Clone)")));
            Assert.Empty(errors);
        }

        [Fact]
        public void TimedChallengeShowsThePoolChargesTheFeeAndQueuesSolo()
        {
            GuestLogin();
            var state = Example.Start.Server.State;
            int uid = ConfigManager.user.uid;
            // Yesterday's pool is keyed by the local date in yyyy-MM-dd form. The test user's uid
            // in the middle entry makes the view show this user's nickname, and the last entry,
            // 4500, appears as the award; the first entry is not checked.
            lock (state) state.BonusPools[DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd")] = new[] { 9000, uid, 4500 };
            Click(Modes + "Timing");
            Assert.True(Until(() => Active(SJ + "/yesterView") && Active(SJ + "/ScrollRect/Content/Item1")), Screen());
            Assert.Equal(ConfigManager.user.nickname, Text(SJ + "/yesterView/nickName"));
            Assert.Equal("4500", Text(SJ + "/yesterView/candyAwardNum"));
            // The screen shows a 3000 fee against the 5000 balance the client loaded at login.
            Assert.Equal("需支付 3000糖果", Text(SJ + "/gamePrice"));
            Assert.Equal("5000", Text(SJ + "/candyNum"));

            // the server refuses when the candy was spent elsewhere since the home screen was shown
            lock (state) state.Users[uid].balance = 1000;
            // The client still shows 5000, but the server now holds only 1000, so the start is
            // refused.
            Click(SJ + "/StartGame");
            Assert.True(Until(() => Texts(SJ).Contains("糖果不足！")), Screen());
            // After the refusal, neither the static image nor a room panel may appear.
            Assert.False(Active(SJ + "/staticImg"));
            Assert.False(Active("MainCanvas/Room(Clone)"));

            lock (state) state.Users[uid].balance = 5000;
            Click(SJ + "/StartGame");
            Assert.True(Until(() => Engine.ActiveScene == "GameScene", 30), Screen());
            // 5000 minus the 3000 fee leaves 2000 in the client's user record.
            Assert.Equal(2000, ConfigManager.user.balance);
            Assert.Equal("ws://127.0.0.1:" + Example.Start.Server.Port + "/game", ConfigManager.gameAddr);
        }
    }
}

/*
 * Drives the start-up scene end to end through the Play helpers: each test boots or restarts the
 * game, waits for the visitor button as the sign that loading has finished, then clicks and types
 * through the panels and checks screen text, scene names and the state the Server object recorded.
 * Server exposes its users, verification codes and running matches, so tests read it to confirm
 * what the client sent, and seed it to steer what the client gets back. Tests that change shared
 * global state put it back in a finally block, so a failing assertion does not leave it changed
 * for later tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>Start-up and account jobs (scene "Loading").</summary>
    public class StartUpTests
    {
        /// <summary>
        /// Until this button is active, start-up has not reached the login choices; every test
        /// waits on it before acting.
        /// </summary>
        const string Buttons = "MainCanvas/GameLoading/btn_layout/btn_visitor";

        [Fact]
        public void BootRefreshesApiUrlLoadsConfigSkinsAndPingsRegions()
        {
            Boot();
            Assert.True(Until(() => Active(Buttons)), Screen());
            // Boot has replaced the API base URL; only its suffix is checked.
            Assert.EndsWith("/V1", NetUrl.BASEURL);
            Assert.NotEmpty(ConfigManager.wormtypes);
            Assert.Contains("127.0.0.1", string.Join(",", ConfigManager.serverGate));
            // Start-up must have written the version file into the local resource folder.
            Assert.True(System.IO.File.Exists(ResHandler.LOCAL_RES_PATH + ResHandler.LOCAL_VERSION_FILE));
            Assert.All(ConfigManager.wormTextureMap.Values, t => Assert.NotNull(t.sprite));
            // At least one game region must carry a ping of zero or more once the boot is done.
            Assert.Contains(ConfigManager.serverGameRegion, r => r.ping >= 0);
            // a device whose decimal separator is a comma reads the config's dotted numbers alike
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                // Booting again reloads the config while the German culture is current.
                Boot();
                Assert.True(Until(() => Active(Buttons)), Screen());
                // Exact float equality holds here because 0.5 and 1.5 are exactly representable in
                // binary.
                Assert.Equal(0.5f, ConfigManager.NodegapR);
                Assert.Equal(1.5f, ConfigManager.fireflyRushSpeed);
            }
            finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void ForcedUpdateBlocksStartUpAndOpensTheStore()
        {
            // The required version is set on the server before booting so start-up sees it on its
            // first check; the finally block puts back 0.0.0.
            Server.ForcedUpdateVersion = "99.0.0";
            try
            {
                Boot();
                Assert.True(Until(() => Screen().Contains(Localization.Instance.GoUpdate)), Screen());
                // The dialog's button must open the Android update URL, which the test reads back
                // from Application.OpenedUrls.
                Click("Button");
                Assert.Contains(ConfigManager.updateUrlAndroid, Application.OpenedUrls);
                // Two seconds later the login buttons are still hidden, so the dialog stops
                // start-up instead of merely delaying it.
                Wait(2);
                Assert.False(Active(Buttons));
            }
            finally { Server.ForcedUpdateVersion = "0.0.0"; }
        }

        [Fact]
        public void GuestLoginNeedsTheAgreementThenReachesHome()
        {
            Application.systemLanguage = SystemLanguage.French;   // a language name shorter than 7 letters
            try
            {
                Boot();
                Assert.True(Until(() => Active(Buttons)), Screen());
                Click(Buttons);
                Click("MainCanvas/VisitorDialog/UserProtocol/AgreeBtn");
                Click("MainCanvas/VisitorDialog/Confirm");
                // A second on, the scene is still Loading and Confirm is disabled: the agreement's
                // state gates Confirm.
                Wait(1);
                Assert.Equal("Loading", Engine.ActiveScene);
                Assert.False(Find("MainCanvas/VisitorDialog/Confirm").GetComponent<UnityEngine.UI.Button>().enabled);
                Click("MainCanvas/VisitorDialog/Cancle");
                Click(Buttons);   // reopened: ticked again, and Confirm works
                Click("MainCanvas/VisitorDialog/Confirm");
                Assert.True(Until(() => Engine.ActiveScene == "ready"), Screen());
                // The server must have stored the accepted agreement as 1 for the new user's uid.
                Assert.Equal(1, Server.Users[PlayerPrefsMgr.Uid].user_agreement);
            }
            finally { Application.systemLanguage = SystemLanguage.Chinese; }
        }

        /// <summary>
        /// Opens the register form from the loading screen and submits it, so callers must already
        /// see the login buttons.
        /// </summary>
        static void Register(string email, string password, string again)
        {
            Click("MainCanvas/GameLoading/btn_layout/btn_register");
            Type("MainCanvas/RegisterAccount/Email", email);
            Type("MainCanvas/RegisterAccount/Password", password);
            Type("MainCanvas/RegisterAccount/Password2", again);
            Click("MainCanvas/RegisterAccount/Submit");
        }

        [Fact]
        public void RegisterKeepsTheLengthRuleAndTheAgreement()
        {
            Boot();
            Assert.True(Until(() => Active(Buttons)), Screen());
            // Five characters fall below the six-character minimum that the shown message names.
            Register("a@b.c", "12345", "12345");
            Assert.Contains("密码的长度为6-20！", Screen());
            // AgreeBtn toggles the agreement, so the next valid submission goes out unticked and
            // must create no user.
            Click("MainCanvas/RegisterAccount/AgreeBtn");
            int users = Server.Users.Count;
            Register("a@b.cd", "123456", "123456");
            Wait(1);
            Assert.Equal(users, Server.Users.Count);
            // A second click ticks the agreement again.
            Click("MainCanvas/RegisterAccount/AgreeBtn");
            // A fresh GUID address keeps the new account from colliding with users from earlier
            // runs.
            var email = System.Guid.NewGuid().ToString("N") + "@b.c";
            Register(email, "123456", "123456");
            Assert.True(Until(() => Engine.ActiveScene == "ready"), Screen());
            Assert.Equal(email, Server.Users[PlayerPrefsMgr.Uid].email);
        }

        /// <summary>
        /// Opens the login form, fills email and password, and submits.
        /// </summary>
        static void EmailLogin(string email, string password)
        {
            Click("MainCanvas/GameLoading/btn_layout/btn_login");
            Type("MainCanvas/UserLogin/Email", email);
            Type("MainCanvas/UserLogin/Password", password);
            Click("MainCanvas/UserLogin/Login");
        }

        [Fact]
        public void EmailLoginRefusesAWrongPasswordThenResetsIt()
        {
            var email = System.Guid.NewGuid().ToString("N") + "@b.c";
            Boot();
            // The account is created on the server after Boot, with secret1 as the password the
            // test later replaces.
            Server.NewUser(email, "secret1", null, "CH1021");
            Assert.True(Until(() => Active(Buttons)), Screen());
            EmailLogin(email, "wrong1");
            Assert.True(Until(() => Screen().Contains("密码错误！")), Screen());

            Click("MainCanvas/UserLogin/ForgetPassword");
            // The leading "x" gives an address the server has no user for; the loading panel must
            // be closed once the error shows.
            Type("MainCanvas/FindPassword/Email", "x" + email);
            Click("MainCanvas/FindPassword/Submit");
            Assert.True(Until(() => Screen().Contains("该邮箱未注册！")), Screen());
            Assert.False(Active("LoadingPanel(Clone)"));
            Type("MainCanvas/FindPassword/Email", email);
            Click("MainCanvas/FindPassword/Submit");
            Assert.True(Until(() => Active("MainCanvas/FindPassword2")), Screen());
            Assert.False(Active("LoadingPanel(Clone)"));
            // "1" is used as the wrong code; the correct one is then read from Server.VerifyCodes,
            // keyed by the email.
            Type("MainCanvas/FindPassword2/Code", "1");
            Type("MainCanvas/FindPassword2/Password", "secret2");
            Type("MainCanvas/FindPassword2/Password2", "secret2");
            Click("MainCanvas/FindPassword2/Submit");
            Assert.True(Until(() => Screen().Contains("验证码错误！")), Screen());
            Type("MainCanvas/FindPassword2/Code", Server.VerifyCodes[email]);
            Click("MainCanvas/FindPassword2/Submit");
            Assert.True(Until(() => Screen().Contains("修改成功！点击进入登录界面！")), Screen());
            Click("Button");
            EmailLogin(email, "secret2");
            Assert.True(Until(() => Engine.ActiveScene == "ready"), Screen());
        }

        [Fact]
        public void SavedTokenLogsInAndResumesARunningMatch()
        {
            // Guest login leaves a saved token, so the restart below must reach the ready scene
            // without showing the login buttons.
            GuestLogin();
            int uid = PlayerPrefsMgr.Uid;
            Restart();
            Assert.True(Until(() => Engine.ActiveScene == "ready"), Screen());
            Assert.False(Active(Buttons));

            // Records a running match for this uid whose address is the local server's game
            // socket; on restart the client must join it and take map m1.
            Server.RunningByUid[uid] = "{\"uid\":" + uid + ",\"key\":\"k\",\"addr\":\"ws://127.0.0.1:" + Server.Port + "/game\",\"mapId\":\"m1\",\"gameMode\":1,\"teamId\":1}";
            Restart();
            Assert.True(Until(() => Engine.ActiveScene == "GameScene"), Screen());
            Assert.Equal("m1", ConfigManager.gameMapId);
            // Removed so later restarts for this uid do not resume the match.
            Server.RunningByUid.TryRemove(uid, out _);
        }

        [Fact]
        public void LogOutClearsThePreferencesAndGoesBackToLoading()
        {
            GuestLogin();
            Click("SystemConfig");
            Click("MoreTab");
            Click("LogOut");
            Click("Confirm");
            Assert.True(Until(() => Engine.ActiveScene == "loading" && Active(Buttons)), Screen());
            // Logging out must leave the saved token empty.
            Assert.Equal("", PlayerPrefsMgr.Token);
        }

        [Fact]
        public void TheOldMenuStartsTheTrainingGround()
        {
            MatchPlay.Home();
            ConfigManager.gameMode = GameMode.Normal;   // the last game was an online match
            // Loads the older index scene directly instead of going through the home screen.
            Do("load IndexStart");
            Click("IndexCanvas/IndexPanel/btn_single");
            Assert.True(Until(() => Engine.ActiveScene == "GameScene" && Active("Canvas/ChooseWorm/ScrollView/Content/0")), Screen());
            // The standalone controller is expected even though gameMode was left at Normal.
            Assert.NotNull(Find("MainController").GetComponent<StandaloneGameController>());
            Click("Canvas/ChooseWorm/StartGame");
            Worm worm = null;
            Assert.True(Until(() => (worm = MatchPlay.Character()) != null && Active("Canvas/GameHub")), Screen());
            MatchPlay.EatAStar(worm);   // the HUD's score follows it
            MatchPlay.NoErrors();
        }

        [Fact]
        public void AnErrorLogShowsTheNetworkErrorDialog()
        {
            Boot();
            Assert.True(Until(() => Active(Buttons)), Screen());
            // Any logged error must raise the network-break dialog; its button then returns to a
            // scene past index 1 with the login buttons shown.
            Debug.LogError("lost");
            Assert.Contains(Localization.Instance.NetBreak, Screen());
            Click("Button");
            Assert.True(Until(() => Engine.SceneIndex > 1 && Active(Buttons)));
        }

        [Fact]
        public void SwitchingLanguageRefreshesTheTexts()
        {
            Boot();
            Assert.True(Until(() => Active(Buttons)), Screen());
            // Picking English is stored in the preferences, and the hint text changes at once;
            // picking Chinese changes it back.
            Click("MainCanvas/Language/English");
            Assert.Equal("English", PlayerPrefsMgr.Language);
            Assert.Equal("昵称为1-8个字符！", Text("MainCanvas/Language/Hint"));
            Click("MainCanvas/Language/Chinese");
            Assert.Equal("昵称为1-8个字！", Text("MainCanvas/Language/Hint"));
        }
    }
}

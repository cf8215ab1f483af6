// Drives the program as a person would, through the start's own commands: boot, click, type, wait.
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class Play
    {
        /// <summary>Starts the program afresh (a new device: new PlayerPrefs, files and device id) against the server stand-in.</summary>
        public static void Boot(bool loadFirstScene = true, bool sameDevice = false)
        {
            if (!sameDevice) Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "test-" + Guid.NewGuid().ToString("N"));
            DataPath = Path.Combine(Path.GetTempPath(), "wormgame-test-" + Guid.NewGuid().ToString("N"));
            Example.Start.Boot(0, DataPath, loadFirstScene);
        }
        /// <summary>Starts the program again on the same device (PlayerPrefs and files kept).</summary>
        public static void Restart() { Example.Start.Boot(0, DataPath); }
        public static string DataPath { get; private set; }
        public static GameServer.ServerState Server => Example.Start.Server.State;
        public static bool Until(Func<bool> cond, float seconds = 20) => Engine.RunUntil(cond, seconds);
        public static void Wait(float seconds) { Engine.RunUntil(() => false, seconds); }
        public static GameObject Find(string path) => Commands.Resolve(path);
        public static bool Active(string path) => Find(path) != null;
        public static void Do(string command)
        {
            var o = new StringWriter();
            Commands.Run(command, o);
            Assert.True(o.ToString() == "", command + ": " + o);
        }
        public static void Click(string path) { Do("click " + path); }
        public static void Type(string path, string text) { Do("type " + path + " " + text); }
        public static string Text(string path) => Find(path)?.GetComponent<Text>()?.text;
        /// <summary>Every text shown under the object (active ones only).</summary>
        public static string Texts(string path)
        {
            var g = Find(path);
            return g == null ? "" : string.Join("|", g.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != ""));
        }
        /// <summary>Every text shown in the scene.</summary>
        public static string Screen() => string.Join("|", Engine.Roots.Where(r => r.activeInHierarchy).SelectMany(r => r.GetComponentsInChildren<Text>()).Select(t => t.text).Where(t => t != ""));

        /// <summary>Boots and logs in as a guest, through the agreement box, to the home screen. A new device's account
        /// owns the first worm type, as after the guide's summon.</summary>
        public static void GuestLogin(bool sameDevice = false)
        {
            Boot(true, sameDevice);
            if (!sameDevice) lock (Server) Server.AddWorm(Server.NewUser(null, null, Environment.GetEnvironmentVariable("GAME_DEVICE_ID"), "CH1021"), 1);
            Assert.True(Until(() => Active("MainCanvas/GameLoading/btn_layout/btn_visitor")), "login buttons: " + Screen());
            Click("MainCanvas/GameLoading/btn_layout/btn_visitor");
            Click("MainCanvas/VisitorDialog/Confirm");
            Assert.True(Until(() => Engine.ActiveScene == "ready"), "home screen: " + Screen());
        }
    }
}

// The start: does the engine's part of running the game. It starts the server stand-in on loopback, points the
// client at it through settings, registers the scene builders and prefabs, and loads the first scene.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    public static class Start
    {
        public static GameServer.Server Server { get; private set; }

        /// <summary>Settings: GAME_SERVER_PORT (0 = a free port), GAME_DATA_PATH (PlayerPrefs and files).</summary>
        public static void Boot(int port = -1, string dataPath = null, bool loadFirstScene = true)
        {
            if (port < 0) port = int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out var p) ? p : 0;
            if (dataPath != null) Application.persistentDataPath = dataPath;
            Engine.Reset();
            if (Server == null || Server.Port != port && port != 0) { Server?.Stop(); Server = GameServer.Server.Start(port); }
            NetUrl.BASEURL = Server.ApiUrl;
            PanelConfig.FarmBaseUrl = Server.ApiUrl.Substring(0, Server.ApiUrl.IndexOf("/V1") + 3);
            Scenes.Register();
            if (loadFirstScene) { SceneManager.LoadScene("Loading"); Engine.Step(); }
        }
    }
}

// The scene builders: each makes a scene's root objects, the objects that the code finds by name, the components
// on them and the wiring of their buttons; and the prefabs whose content the code relies on. No scene files.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("Loading", Loading);
            Engine.RegisterScene("IndexStart", IndexStart);
            // CoreMgr survives scene loads; UpdateConfig on it takes the native side's call-backs (config reload, payments).
            Engine.RegisterPrefab("CoreMgr", g =>
            {
                var container = new GameObject("UIContainer");
                container.transform.SetParent(g.transform, false);
                container.AddComponent<Canvas>();
                SceneKit.Set(g.AddComponent<App.UIComponents.CommonUI.CommonUIMgr>(), "uiContainer", container);
                SceneKit.Set(g.AddComponent<App.Audio.CommonAudioMgr>(), "audioMgr", g.AddComponent<App.Audio.AudioMgr>());
                g.AddComponent<UpdateConfig>();
            });
            RegisterReady(); RegisterShop(); RegisterGame(); RegisterFarm(); RegisterRooms();
        }
        static partial void RegisterReady();
        static partial void RegisterShop();
        static partial void RegisterGame();
        static partial void RegisterFarm();
        static partial void RegisterRooms();
    }
}

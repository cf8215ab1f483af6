// The scene builders: each makes a scene's root objects, the objects that the code finds by name, the components
// on them and the wiring of their buttons; and the prefabs whose content the code relies on. No scene files.
using System.Linq;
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
        /// <summary>"SkinManager" with a sprite for each base and star colour, as its serialized lists hold.</summary>
        static void SkinColours()
        {
            var sm = new GameObject("SkinManager").AddComponent<SkinManager>();
            int colors = Mathf.Max(12, ConfigManager.BaseColor?.Length ?? 0);
            foreach (var f in new[] { "base_color", "star" })
                SceneKit.Set(sm, f == "star" ? "starSprites" : "baseColorSprites", Enumerable.Range(1, colors).Select(i => Resources.Load<Sprite>("skin/" + f + i)).ToList());
        }
        static partial void RegisterReady();
        static partial void RegisterShop();
        static partial void RegisterGame();
        static partial void RegisterFarm();
        static partial void RegisterRooms();
    }
}

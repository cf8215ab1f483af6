// Scene "WormFarm" (the worm farm; nothing in src opens it but its own reload: type `load WormFarm` after logging
// in): the farm panel with the worm rows and the spoons, the status panel, "MainController" that spawns the
// player's worms at "BornPoint", "StarLayer" where taps drop food, over a 1334x750 field centred at (1334, 750).
// Also the row prefab Perfabs/UIPerfabs/WormMember.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        static partial void RegisterFarm()
        {
            Engine.RegisterScene("WormFarm", Farm);
            // A worm's row: avatar button, progress bar, five lamps for the daily feed limit, hp and the "full" message.
            Engine.RegisterPrefab("Perfabs/UIPerfabs/WormMember", g =>
            {
                g.AddComponent<Image>();
                Btn(g, "AvatarImage");
                Add<LoadProgress>(g, "LoadProgress");
                var limit = Add<FeedLimitHandle>(g, "FeedLimit");
                limit.lampArray = Enumerable.Range(1, 5).Select(i => Obj(limit.gameObject, "Lamp" + i, false)).ToList();
                Label(g, "HPText");
                Obj(g, "Message", false);
            });
        }

        static void Farm()
        {
            var cam = MainCamera();
            cam.AddComponent<View>();
            cam.transform.position = new Vector3(1334, 750, -10);
            cam.GetComponent<Camera>().orthographicSize = 375;
            SkinColours();

            // The canvas comes first: PanelConfig.Start makes the row arrays that WormFarmController.Start fills. It and
            // the worms' layer are not named "MainCanvas" and "WormLayer": the shop that the add button opens brings those.
            var canvas = UiRoot("Canvas");
            var pc = Obj(canvas, "WormFarmPanel").AddComponent<PanelConfig>();
            Btn(pc.gameObject, "Close", pc, "CloseButtonAction");
            var spoons = Obj(canvas, "FeedSpoon");
            foreach (var s in new[] { "small", "mid", "big" })
                SceneKit.Set(pc, s + "Spoon", Btn(spoons, s));
            var status = Obj(canvas, "statusRotationPoint").AddComponent<StatusController>();
            SceneKit.Set(status, "hideBtn", Btn(status.gameObject, "Hide"));
            status.nickName = Label(status.gameObject, "Name");
            status.loadProgress = new[] { "Speed", "Magnet", "Length", "Width" }.Select(n => Add<LoadProgress>(status.gameObject, n)).ToArray();
            status.property = status.loadProgress.Select(l => Label(l.gameObject, "Value")).ToArray();

            Obj(null, "MainController").AddComponent<WormFarmController>();
            Add<WormManager>(Obj(null, "Worms"), "WormManager");
            var stars = Obj(null, "StarLayer");
            stars.AddComponent<FarmFood>();
            Add<StarManager>(stars, "StarManager");
            Obj(null, "BornPoint").transform.position = new Vector3(1334, 750, 0);
        }
    }
}

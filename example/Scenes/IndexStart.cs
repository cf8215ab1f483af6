// Scene "IndexStart": the old menu of an earlier version (Index, IndexController). Nothing in the current program
// opens it but its own close button; a person reaches it with the start's `load IndexStart`.
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        static void IndexStart()
        {
            MainCamera();
            var canvas = UiRoot("IndexCanvas");
            var index = canvas.AddComponent<Index>();
            var controller = canvas.AddComponent<IndexController>();
            var panel = Obj(canvas, "IndexPanel");
            Btn(panel, "btn_single", controller, "BeginSingleGame");
            Btn(panel, "btn_online", controller, "BeginOnlineGame");
            Btn(panel, "btn_rank", index, "StartRank");
            Btn(panel, "btn_shop", index, "OpenShop");
            Btn(panel, "btn_feedback", index, "ShowFeedBackView");
            Btn(panel, "btn_close", index, "CloseGame");
            foreach (var name in new[] { "RankPanel", "ShopPanel", "StartPanel" }) Obj(canvas, name);
            Btn(Obj(canvas, "feedback"), "btn_close", index, "CloseFeedBackView");
            index.InitGame();
        }
    }
}

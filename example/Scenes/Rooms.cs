// Rooms and matchmaking on the home screen ("ready"): the wiring of the mode buttons and the rule pages of
// GameTypeButtonAction, and the room prefabs (chooser, join, team panels, dial, rule pages, room, socket agent).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Binds each mode button under BackgroundLayer/Background_2 to a method of the
        /// GameTypeButtonAction on BackgroundLayer, by method name.
        /// </summary>
        static partial void ReadyRooms(GameObject canvas, GameObject indexPanel)
        {
            // Each Find below looks up a child by name, so a renamed object in the index panel
            // makes the following lookups fail.
            var layer = indexPanel.transform.Find("BackgroundLayer");
            var gta = layer.GetComponent<GameTypeButtonAction>();
            var modes = layer.Find("Background_2");
            // Each pair is a child button name and the method it calls; for example, the "Online"
            // button calls OnlineGameButtonAction. A new mode needs a pair here and a matching
            // method on GameTypeButtonAction.
            foreach (var (name, method) in new[] { ("Online", "OnlineGameButtonAction"), ("Challenge", "ChallengeGameButtonAction"), ("Moba", "MobaGameButtonAction") })
                modes.Find(name).GetComponent<Button>().onClick.AddPersistentListener(gta, method);
            // The two rule pages are opened through the same GameTypeButtonAction.
            Btn(modes.gameObject, "Explain", gta, "OpenExplain"); Btn(modes.gameObject, "BasicPlay", gta, "OpenBasicPlay");
        }

        /// <summary>
        /// Registers a builder for each prefab path. The builder receives the new GameObject and
        /// adds the components and named children that the game code later finds. Paths must match
        /// the loaded names exactly, including the "Perfabs" spelling.
        /// </summary>
        static partial void RegisterRooms()
        {
            Engine.RegisterPrefab("Perfabs/Room", g => g.AddComponent<RoomController>());
            Engine.RegisterPrefab("Perfabs/SocketAgent", g => g.AddComponent<SocketAgent>());
            Engine.RegisterPrefab("Perfabs/UIPerfabs/ChooseGroupMode", g =>
            {
                var c = g.AddComponent<ChooseGroupMode>();
                // "Button (3)" gets a button but no listener.
                Btn(g, "Single", c, "SingleMode"); Btn(g, "Create", c, "CreateRoom"); Btn(g, "Join", c, "JoinRoom"); Btn(g, "Button (3)");
            });
            Engine.RegisterPrefab("Perfabs/UIPerfabs/SearchGroupPanel", g =>
            {
                var s = g.AddComponent<SearchGroup>();
                // Search reads the room id from the RoomId field's text component, not from the
                // field itself.
                s.roomId = Field(g, "RoomId").textComponent;
                Btn(g, "Search", s, "Search"); Btn(g, "Cancle", s, "Cancle");
            });
            Engine.RegisterPrefab("Perfabs/UIPerfabs/TwoGroupPanel", g =>
            {
                var t = g.AddComponent<TwoGroup>();
                t.groupNumber = Label(g, "GroupNumber"); t.tipText = Label(g, "Tip"); t.memberList = Seats(g, 2);
                // Enter is built with its Button disabled, so EnterGame cannot fire until that
                // component is enabled again.
                t.exit = Btn(g, "Exit", t, "Exit"); t.enter = Btn(g, "Enter", t, "EnterGame"); t.enter.enabled = false;
            });
            Engine.RegisterPrefab("Perfabs/UIPerfabs/FiveGroupPanel", g =>
            {
                var f = g.AddComponent<FiveGroup>();
                // Built the same way as TwoGroupPanel; only the seat count differs.
                f.groupNumber = Label(g, "GroupNumber"); f.tipText = Label(g, "Tip"); f.memberList = Seats(g, 5);
                f.exit = Btn(g, "Exit", f, "Exit"); f.enter = Btn(g, "Enter", f, "EnterGame"); f.enter.enabled = false;
            });
            Engine.RegisterPrefab("Perfabs/UIPerfabs/MobaRoulette", g =>
            {
                var r = g.AddComponent<MobaRoulette>();
                r.pointer = Add<Image>(g, "Pointer");
                Label(Obj(g, "Alert"), "Text", "搜寻对手...");
                Btn(g, "Cancel", r, "CancelButtonAction");
            });
            Engine.RegisterPrefab("Perfabs/UIPerfabs/MobaRulePanel", g =>
            {
                var m = g.AddComponent<MobaRuleManager>();
                m.imgView = Add<Image>(g, "Page");
                // Each mode gets two blank pages from Pages; for "moba", these are moba_rule1 and
                // moba_rule2.
                m.normalSprits = Pages("normal"); m.mobaSprits = Pages("moba"); m.taSprites = Pages("ta"); m.basicSprites = Pages("basic");
                // The close and arrow buttons are assigned by field name through Set and get no
                // listener here.
                Set(m, "closeBtn", Btn(g, "Close")); Set(m, "leftBtn", Btn(g, "Left")); Set(m, "rightBtn", Btn(g, "Right"));
            });
            Engine.RegisterPrefab("Perfabs/UIPerfabs/SJRulePanel", g =>
            {
                var s = g.AddComponent<SJRuleManager>();
                // Rule2 is created with the false flag and Rule1 without it, so the two pages
                // start in different states.
                Set(s, "rule", new[] { Obj(g, "Rule1"), Obj(g, "Rule2", false) });
                Set(s, "left", Btn(g, "Left")); Set(s, "right", Btn(g, "Right")); Set(s, "close", Btn(g, "Close"));
            });
        }

        /// <summary>The seats of a team panel: name, level, a label and the invite button with its picture.</summary>
        static List<GameObject> Seats(GameObject panel, int n) => Enumerable.Range(1, n).Select(i =>
        {
            // Seats are named Member1 to Membern; for n = 2 these are Member1 and Member2, in list
            // order.
            var seat = Obj(panel, "Member" + i);
            Label(seat, "name"); Label(seat, "level"); Label(seat, "Text");
            // The invite button gets an Image child for its picture.
            Add<Image>(Btn(seat, "invate").gameObject, "Image");
            return seat;
        }).ToList();

        /// <summary>Two blank rule pictures of a mode.</summary>
        static List<Sprite> Pages(string mode) => new List<Sprite> { (Sprite)Engine.Blank(typeof(Sprite), mode + "_rule1"), (Sprite)Engine.Blank(typeof(Sprite), mode + "_rule2") };
    }
}

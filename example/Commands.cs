// The typed commands that let a person (or a test) use the program: they stand in for the screen, the finger and
// the keyboard.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static class Commands
    {
        public const string Help =
@"click PATH          click a button (or toggle) by its path, e.g. MainCanvas/GameLoading/btn_layout/btn_visitor,
                    or by a name; NAME[2] is the third object of that name in its place; the path is the rest of
                    the line, spaces and all, e.g. click MainCanvas/ChooseGroupMode(Clone)/Button (3)
press PATH on|off   hold or release a pointer on an object (hold buttons)
type PATH TEXT      type into an input field and end the edit
stick ANGLE         drag the stick toward ANGLE degrees (0 = right, 90 = up); 'stick off' releases it
key KEY [on|off]    press (and release) a key, e.g. key Space, key Q
tap X Y             tap the screen at pixel X,Y (finger down and up)
drag X1 Y1 X2 Y2    drag a finger across the screen from pixel X1,Y1 to X2,Y2 (down, moves, up), e.g. a swipe
wait SECONDS        run the game for that many seconds
frames N            run N frames
tree [PATH] [DEPTH] print the object tree (active objects) with texts; 'tree all' includes inactive ones; a last
                    word that is a number is the depth, the words before it the path
find NAME           print the paths of live objects with that name (the rest of the line)
scene               print the current scene
load NAME           load a scene by its name, as the engine would
quit                stop";

        /// <summary>Runs one command line; returns false on quit.</summary>
        public static bool Run(string line, TextWriter o)
        {
            // Split into at most three parts, so the third keeps any spaces inside it. For
            // example, "click MainCanvas/ChooseGroupMode(Clone)/Button (3)" gives the command,
            // "MainCanvas/ChooseGroupMode(Clone)/Button" and "(3)".
            var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return true;
            // rest joins the two argument parts with one space, which rebuilds a path or name that
            // contains spaces, for click, tree, find and drag.
            string a1 = parts.Length > 1 ? parts[1] : null, a2 = parts.Length > 2 ? parts[2] : null, rest = a2 == null ? a1 : a1 + " " + a2;
            switch (parts[0].ToLowerInvariant())
            {
                case "quit": case "exit": return false;
                case "help": o.WriteLine(Help); break;
                case "scene": o.WriteLine(Engine.ActiveScene); break;
                case "load": SceneManager.LoadScene(a1); Engine.Step(); break;
                // With no argument, Num reads null as 1, so a bare "wait" runs one second.
                case "wait": RealTime(Num(a1)); break;
                // The count is truncated, so "frames 2.7" runs two frames and a bare "frames" runs
                // one.
                case "frames": for (int i = 0; i < (int)Num(a1); i++) Engine.Step(); break;
                case "click": With(rest, o, g => ExecuteEvents.Click(g)); break;
                // Anything but "off", including no second word, holds the pointer down.
                case "press": With(a1, o, g => ExecuteEvents.Press(g, a2 != "off")); break;
                case "type":
                    With(a1, o, g =>
                    {
                        var f = g.GetComponent<InputField>();
                        if (f == null) { o.WriteLine("not an input field: " + a1); return; }
                        // The text is everything after the path, spaces included; the end-of-edit
                        // listeners get the same text the field now shows.
                        f.text = a2 ?? ""; f.onEndEdit.Invoke(f.text);
                    });
                    break;
                case "stick": Finger.Stick(a1 == "off" ? (float?)null : Num(a1)); break;
                case "key":
                    // Key names are matched without regard to case; a name that is not a KeyCode
                    // makes Enum.Parse throw.
                    var k = (KeyCode)Enum.Parse(typeof(KeyCode), a1, true);
                    // Trace: "key Q" presses Q, runs one frame, then releases it and runs another.
                    // "key Q on" leaves Q down after one frame. "key Q off" runs one frame, then
                    // releases and runs a second.
                    if (a2 != "off") UnityEngine.Input.SetKey(k, true);
                    Engine.Step();
                    if (a2 != "on") { UnityEngine.Input.SetKey(k, false); Engine.Step(); }
                    break;
                case "tap":
                    var pos = new Vector3(Num(a1), Num(a2));
                    Finger.Tap(pos);
                    break;
                case "drag":
                    // Expects four numbers in the rest of the line, e.g. "drag 100 200 400 200" is
                    // a swipe to the right.
                    var n = rest.Split(' ').Select(Num).ToArray();
                    Finger.Drag(new Vector2(n[0], n[1]), new Vector2(n[2], n[3]));
                    break;
                case "tree":
                    bool all = a1 == "all";
                    string path = all ? a2 : rest;
                    // The default depth is 4, and a last number in the path overrides it. Trace:
                    // "tree all Canvas 2" gives path "Canvas" and depth 2. "tree 3" gives no path
                    // and depth 3, which prints from every root.
                    int depth = 4, sp = path?.LastIndexOf(' ') ?? -1;
                    if (sp > 0 && int.TryParse(path.Substring(sp + 1), out var dd)) { depth = dd; path = path.Substring(0, sp); }
                    else if (path != null && int.TryParse(path, out var d)) { depth = d; path = null; }
                    if (path == null) foreach (var r in Engine.Roots) Print(r, o, 0, depth, all);
                    else With(path, o, g => Print(g, o, 0, depth, all), true);
                    break;
                case "find":
                    // Compares the whole rest of the line with the exact name, and marks matches
                    // that are not active in the hierarchy.
                    foreach (var g in Engine.LiveObjects().Where(g => g.name == rest)) o.WriteLine(PathOf(g) + (g.activeInHierarchy ? "" : " (inactive)"));
                    break;
                default: o.WriteLine("unknown command; type help"); break;
            }
            return true;
        }

        /// <summary>Runs frames of 1/30 s, in step with the clock, for the given seconds.</summary>
        public static void RealTime(float seconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            // Runs seconds × 30 fixed frames: "wait 2" runs 60, and "wait 0.05" runs one.
            for (int frame = 1; frame <= seconds * 30; frame++)
            {
                Engine.Step(1 / 30f);
                // Compares the time frame N should end (N/30 s) with the time elapsed. For frame 3
                // the target is 100 ms, so with 80 ms elapsed it sleeps 20 ms; if frames fall
                // behind, no sleep happens and they run back to back to catch up.
                int ahead = (int)(frame * 1000 / 30f - clock.ElapsedMilliseconds);
                if (ahead > 0) System.Threading.Thread.Sleep(ahead);
            }
        }
        /// <summary>
        /// Uses the invariant culture, so "0.5" parses the same whatever the machine's locale.
        /// </summary>
        static float Num(string s) => float.Parse(s ?? "1", CultureInfo.InvariantCulture);

        /// <summary>The live object at a path ("Root/child/child"; "name[2]" is the third of that name), or the first
        /// active object of that name.</summary>
        public static GameObject Resolve(string path, bool includeInactive = false)
        {
            if (path == null) return null;
            var parts = path.Split('/');
            var found = Engine.LiveObjects().Where(g => includeInactive || g.activeInHierarchy);
            if (parts.Length == 1) found = found.Where(g => g.name == Name(parts[0]));
            else
            {
                // A path with slashes starts from root objects and goes down one level per part.
                found = found.Where(g => g.transform.parent == null);
                for (int k = 0; k < parts.Length; k++)
                {
                    var named = found.Where(g => g.name == Name(parts[k])).ToList();
                    int i = Index(parts[k]);
                    // Returns null when fewer than n+1 objects of that name exist at this level.
                    if (i >= named.Count) return null;
                    if (k == parts.Length - 1) return named[i];
                    // The next level's candidates are only the direct children of the chosen
                    // object, filtered by the same activity rule.
                    found = named[i].transform.Cast<Transform>().Select(t => t.gameObject).Where(g => includeInactive || g.activeInHierarchy);
                }
            }
            return found.Skip(Index(parts[0])).FirstOrDefault();
        }
        /// <summary>
        /// Strips a trailing "[n]". "Button (3)" ends in ")", so it is kept whole as a name.
        /// </summary>
        static string Name(string part) => part.EndsWith("]") ? part.Substring(0, part.LastIndexOf('[')) : part;
        /// <summary>
        /// The index is zero-based: "name[2]" gives 2, the third object of that name; without
        /// brackets it gives 0.
        /// </summary>
        static int Index(string part) => part.EndsWith("]") ? int.Parse(part.Substring(part.LastIndexOf('[') + 1).TrimEnd(']')) : 0;
        static void With(string path, TextWriter o, Action<GameObject> act, bool includeInactive = false)
        {
            var g = Resolve(path, includeInactive);
            if (g == null) o.WriteLine("no active object at " + path);
            else act(g);
        }
        public static string PathOf(GameObject g)
        {
            var sb = new StringBuilder(g.name);
            // Walks up to the root and puts each parent's name in front, so the result has the
            // slash form Resolve reads.
            for (var t = g.transform.parent; t != null; t = t.parent) sb.Insert(0, t.name + "/");
            return sb.ToString();
        }
        static void Print(GameObject g, TextWriter o, int level, int depth, bool all)
        {
            // Without "all", an inactive object and everything under it are left out.
            if (!all && !g.activeInHierarchy) return;
            var sb = new StringBuilder(new string(' ', level * 2)).Append(g.name);
            // "[off]" marks an object whose own active flag is off, as opposed to one hidden only
            // by a parent.
            if (!g.activeSelf) sb.Append(" [off]");
            // Newlines in the text become spaces so that each object stays on one output line.
            var t = g.GetComponents<Text>().FirstOrDefault(); if (t != null && t.text != "") sb.Append(" \"").Append(t.text.Replace("\n", " ")).Append('"');
            var f = g.GetComponents<InputField>().FirstOrDefault(); if (f != null) sb.Append(" [input \"").Append(f.text).Append("\"]");
            var tg = g.GetComponents<Toggle>().FirstOrDefault(); if (tg != null) sb.Append(tg.isOn ? " [on]" : " [off-toggle]");
            var sl = g.GetComponents<Slider>().FirstOrDefault(); if (sl != null) sb.Append(" [").Append(sl.value.ToString("0.##")).Append(']');
            var bt = g.GetComponents<Button>().FirstOrDefault();
            // A button shows as disabled when its component is disabled or not interactable.
            if (bt != null) sb.Append(bt.enabled && bt.interactable ? " (button)" : " (button, disabled)");
            o.WriteLine(sb);
            // level starts at 0, so depth 1 prints only the object itself. Children that are cut
            // off are shown as one indented "...".
            if (level + 1 >= depth) { if (g.transform.childCount > 0) o.WriteLine(new string(' ', level * 2 + 2) + "..."); return; }
            foreach (Transform c in g.transform) Print(c.gameObject, o, level + 1, depth, all);
        }
    }
}

// Stands in for iTween: Hashtable-driven tweens run on the DOTween stand-in's runner; "oncomplete" is sent by SendMessage.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class iTween
{
    public enum EaseType { linear, easeInOutExpo, easeOutBack, easeOutBounce, easeInOutBounce, easeOutExpo, easeInExpo, easeInOutSine }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Hashtable a = Lower(args);
        Transform tr = target.transform;
        Vector3[] p = null;
        // Path points are joined by straight segments, each taking an equal share of the time,
        // whereas iTween runs a curved spline through them.
        Run(target, a, () => p = a.ContainsKey("path") ? Path(tr.position, (Vector3[])a["path"]) : new[] { tr.position, Abs(tr.position, a, "position") },
            k => tr.position = Along(p, k));
    }

    public static void MoveAdd(GameObject target, Hashtable args) { Relative(target, Lower(args), () => target.transform.position, v => target.transform.position = v); }
    public static void MoveBy(GameObject target, Vector3 amount, float time) { MoveAdd(target, Hash("amount", amount, "time", time)); }

    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Hashtable a = Lower(args);
        Transform tr = target.transform;
        Vector3[] p = null;
        Run(target, a, () => p = new[] { tr.localScale, Abs(tr.localScale, a, "scale") }, k => tr.localScale = Along(p, k));
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        Hashtable a = Hash("time", time);
        Transform tr = target.transform;
        Vector3[] p = null;
        Run(target, a, () => p = new[] { tr.eulerAngles, rotation }, k => tr.eulerAngles = Along(p, k));
    }

    public static void RotateAdd(GameObject target, Hashtable args) { Relative(target, Lower(args), () => target.transform.eulerAngles, v => target.transform.eulerAngles = v); }

    // Fades every UI graphic on the object and its children to "alpha".
    public static void FadeTo(GameObject target, Hashtable args)
    {
        Hashtable a = Lower(args);
        // Fades UI graphics only. iTween's FadeTo changes the alpha of renderer materials and does
        // not touch UI graphics.
        Graphic[] gs = target.GetComponentsInChildren<Graphic>();
        float[] from = new float[gs.Length];
        float to = F(a, "alpha", 0);
        Run(target, a, () => { for (int i = 0; i < gs.Length; i++) from[i] = gs[i].color.a; }, k =>
        {
            for (int i = 0; i < gs.Length; i++) { Color c = gs[i].color; c.a = from[i] + (to - from[i]) * k; gs[i].color = c; }
        });
    }

    // Sends each value from "from" to "to" to the "onupdate" method.
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Hashtable a = Lower(args);
        // Only float from and to values are read, whereas iTween's ValueTo also tweens Vector2,
        // Vector3, Color and Rect values.
        float from = F(a, "from", 0), to = F(a, "to", 0);
        GameObject receiver = (a["onupdatetarget"] as GameObject) ?? target;
        string update = a["onupdate"] as string;
        Run(target, a, () => { }, k => { if (update != null) receiver.SendMessage(update, from + (to - from) * k); });
    }

    static void Relative(GameObject target, Hashtable a, Func<Vector3> get, Action<Vector3> set)
    {
        Vector3[] p = null;
        Run(target, a, () => { Vector3 s = get(); p = new[] { s, s + Abs(Vector3.zero, a, "amount") }; }, k => set(Along(p, k)));
    }

    static void Run(GameObject go, Hashtable a, Action begin, Action<float> apply)
    {
        string ease = a.ContainsKey("easetype") ? a["easetype"].ToString() : "easeOutExpo";
        string loop = a.ContainsKey("looptype") ? a["looptype"].ToString() : "none";
        Tweener t = DOTween.To(() => { begin(); return 0f; }, k => apply(k), 1f, F(a, "time", 1))
            .SetDelay(F(a, "delay", 0))
            .SetEase(ease == "linear" ? Ease.Linear : (Ease)Enum.Parse(typeof(Ease), ease.Substring(4)));
        if (loop == "loop") t.SetLoops(-1);
        else if (loop == "pingPong") t.SetLoops(-1, LoopType.Yoyo);
        t.target = go;
        string done = a["oncomplete"] as string;
        GameObject receiver = (a["oncompletetarget"] as GameObject) ?? go;
        if (done != null) t.OnComplete(() => receiver.SendMessage(done));
    }

    // The end point: the whole vector under key, else the current one with the given x, y, z.
    static Vector3 Abs(Vector3 v, Hashtable a, string key)
    {
        if (a[key] is Vector3 whole) return whole;
        return new Vector3(F(a, "x", v.x), F(a, "y", v.y), F(a, "z", v.z));
    }

    static Vector3[] Path(Vector3 from, Vector3[] path)
    {
        Vector3[] p = new Vector3[path.Length + 1];
        p[0] = from;
        path.CopyTo(p, 1);
        return p;
    }

    // The point k of the way along the polyline p, each segment taking the same time.
    static Vector3 Along(Vector3[] p, float k)
    {
        float s = k * (p.Length - 1);
        int i = Math.Max(0, Math.Min((int)s, p.Length - 2));
        return p[i] + (p[i + 1] - p[i]) * (s - i);
    }

    static float F(Hashtable a, string key, float def) { return a.ContainsKey(key) ? Convert.ToSingle(a[key]) : def; }

    static Hashtable Lower(Hashtable args)
    {
        Hashtable a = new Hashtable();
        foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
        return a;
    }
}

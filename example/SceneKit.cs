// Helpers for the scene builders: what the engine's editor would have put in the scene and prefab files.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class SceneKit
    {
        /// <summary>An object under parent (a root when parent is null).</summary>
        public static GameObject Obj(GameObject parent, string name, bool active = true)
        {
            var g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent.transform, false);
            g.SetActive(active);
            return g;
        }
        public static T Add<T>(GameObject parent, string name, bool active = true) where T : Component => Obj(parent, name, active).AddComponent<T>();
        public static Text Label(GameObject parent, string name, string text = "")
        {
            var t = Add<Text>(parent, name); t.text = text; return t;
        }
        /// <summary>A button whose click calls target.method, as the scene's wiring would.</summary>
        public static Button Btn(GameObject parent, string name, Component target = null, string method = null, object arg = null)
        {
            var g = Obj(parent, name);
            g.AddComponent<Image>();
            var b = g.AddComponent<Button>();
            if (target != null) b.onClick.AddPersistentListener(target, method, arg);
            return b;
        }
        /// <summary>An input field whose end of edit calls target.method(text).</summary>
        public static InputField Field(GameObject parent, string name, Component target = null, string method = null)
        {
            var g = Obj(parent, name);
            var f = g.AddComponent<InputField>();
            f.textComponent = Add<Text>(g, "Text");
            if (target != null) f.onEndEdit.AddPersistentListener(target, method);
            return f;
        }
        /// <summary>Sets a serialized field, as the scene file would (private ones too).</summary>
        public static void Set(object component, string field, object value)
        {
            for (var t = component.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(component, value); return; }
            }
            throw new ArgumentException(component.GetType().Name + " has no field " + field);
        }
        /// <summary>A UI root with a Canvas.</summary>
        public static GameObject UiRoot(string name, bool active = true)
        {
            var g = Obj(null, name, active); g.AddComponent<Canvas>(); return g;
        }
        public static GameObject MainCamera(string name = "Main Camera")
        {
            var g = Obj(null, name); g.tag = "MainCamera"; g.AddComponent<Camera>(); g.AddComponent<AudioListener>();
            g.transform.position = new Vector3(0, 0, -10);
            return g;
        }
    }
}

// Stand-in for UnityEngine.UI and UnityEngine.EventSystems: the widgets keep the state the game sets and raise
// their events when the start (or a test) clicks, types, toggles, drags or presses them. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }
    public class CanvasGroup : Behaviour { public float alpha = 1; }
    public class CanvasRenderer : Component
    {
        float alpha = 1;
        public void SetAlpha(float a) { alpha = a; }
        public float GetAlpha() => alpha;
    }
}

namespace UnityEngine.UI
{
    public class UIBehaviour : MonoBehaviour { public virtual bool IsActive() => isActiveAndEnabled; }

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
        public RectTransform rectTransform => (RectTransform)transform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
        /// <summary>Fades the CanvasRenderer alpha (not the colour) over the duration.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            var cr = canvasRenderer; float from = cr.GetAlpha();
            if (duration <= 0) { cr.SetAlpha(alpha); return; }
            StartCoroutine(Fade(cr, from, alpha, duration, ignoreTimeScale));
        }
        System.Collections.IEnumerator Fade(CanvasRenderer cr, float from, float to, float d, bool unscaled)
        {
            for (float t = 0; t < d; t += unscaled ? Time.unscaledDeltaTime : Time.deltaTime) { cr.SetAlpha(Mathf.Lerp(from, to, t / d)); yield return null; }
            cr.SetAlpha(to);
        }
    }
    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public TextAnchor alignment;
        public override string ToString() => text;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public bool fillClockwise = true;
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image ?? GetComponent<Image>(); set => targetGraphic = value; }
        /// <summary>
        /// Only interactable and enabled decide it here. Unity's Selectable ignores enabled in this
        /// check, but returns false when an enclosing CanvasGroup turns interaction off.
        /// </summary>
        public bool IsInteractable() => interactable && enabled;
        public virtual void OnPointerDown(PointerEventData e) { }
        public virtual void OnPointerUp(PointerEventData e) { }
    }
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// Any pointer click counts here, while Unity's Button ignores clicks that do not come from
        /// the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData e) { if (IsActive() && IsInteractable()) onClick.Invoke(); }
    }
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        bool _isOn;
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return; _isOn = value;
                // The check graphic is switched on and off with enabled. Unity's Toggle leaves it
                // enabled and crossfades its alpha to 1 or 0.
                if (graphic != null) graphic.enabled = value;
                onValueChanged.Invoke(value);
            }
        }
        public virtual void OnPointerClick(PointerEventData e) { if (IsActive() && IsInteractable()) isOn = !isOn; }
    }
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1;
        public bool wholeNumbers;
        float _value;
        public float value
        {
            get => _value;
            set { var v = Mathf.Clamp(value, minValue, maxValue); if (wholeNumbers) v = Mathf.Round(v); if (v == _value) return; _value = v; onValueChanged.Invoke(v); }
        }
    }
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
    }
    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public Text textComponent;
        public int characterLimit;
        string _text = "";
        public string text
        {
            get => _text;
            set { var v = value ?? ""; if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit); if (v == _text) return; _text = v; if (textComponent != null) textComponent.text = v; onValueChanged.Invoke(v); }
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100), spacing;
    }

    public struct UIVertex { public Vector3 position; }
    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        public int currentVertCount => verts.Count;
        public int currentIndexCount => verts.Count / 4 * 6;
        public void SetUIVertex(UIVertex v, int i) { verts[i] = v; }
        public void GetUIVertexStream(List<UIVertex> s) { s.AddRange(verts); }
        public void Dispose() { }
    }
    public interface IMeshModifier { void ModifyMesh(VertexHelper vh); }
    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
    /// <summary>
    /// Adds no vertices, so no shadow is drawn. Unity's Shadow, and Outline, which derives from it,
    /// copies the vertices offset by its effect distance and tinted with effectColor.
    /// </summary>
    public class Shadow : BaseMeshEffect { public Color effectColor = Color.black; public override void ModifyMesh(VertexHelper vh) { } }
    public class Outline : Shadow { }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { public BaseEventData() { } }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem es) { }
        public Vector2 position, pressPosition;
        public int pointerId;
        public GameObject pointerPress;
    }
    public struct RaycastResult { }
    public class EventSystem : MonoBehaviour
    {
        static EventSystem _current;
        /// <summary>
        /// Creates an EventSystem object when none is set, whereas Unity's EventSystem.current is
        /// null while no EventSystem is enabled.
        /// </summary>
        public static EventSystem current { get => _current != null ? _current : (_current = new GameObject("EventSystem").AddComponent<EventSystem>()); set => _current = value; }
        /// <summary>
        /// Leaves the list empty, whereas Unity's fills it with the hits of every active raycaster.
        /// </summary>
        public void RaycastAll(PointerEventData e, List<RaycastResult> r) { }
    }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData e); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData e); }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }
    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public class Entry { public EventTriggerType eventID = EventTriggerType.PointerClick; public TriggerEvent callback = new TriggerEvent(); }
        public List<Entry> triggers = new List<Entry>();
        void Raise(EventTriggerType t, BaseEventData e) { foreach (var en in triggers.ToList()) if (en.eventID == t) en.callback.Invoke(e); }
        public virtual void OnPointerClick(PointerEventData e) { Raise(EventTriggerType.PointerClick, e); }
        public virtual void OnPointerDown(PointerEventData e) { Raise(EventTriggerType.PointerDown, e); }
        public virtual void OnPointerUp(PointerEventData e) { Raise(EventTriggerType.PointerUp, e); }
        public virtual void OnPointerEnter(PointerEventData e) { Raise(EventTriggerType.PointerEnter, e); }
        public virtual void OnPointerExit(PointerEventData e) { Raise(EventTriggerType.PointerExit, e); }
        public virtual void OnBeginDrag(PointerEventData e) { Raise(EventTriggerType.BeginDrag, e); }
        public virtual void OnDrag(PointerEventData e) { Raise(EventTriggerType.Drag, e); }
        public virtual void OnEndDrag(PointerEventData e) { Raise(EventTriggerType.EndDrag, e); }
    }

    /// <summary>What the start and the tests use to press, click and drag an object, as a finger on it would.</summary>
    public static class ExecuteEvents
    {
        public static void Click(GameObject g)
        {
            var e = new PointerEventData(EventSystem.current) { pointerPress = g };
            // Handlers are taken straight from GetComponents on g, with no check that they are
            // active and enabled. Unity's ExecuteEvents.Execute sends only to components that are
            // active and enabled.
            foreach (var h in g.GetComponents<IPointerDownHandler>()) h.OnPointerDown(e);
            foreach (var h in g.GetComponents<IPointerUpHandler>()) h.OnPointerUp(e);
            foreach (var h in g.GetComponents<IPointerClickHandler>()) h.OnPointerClick(e);
        }
        public static void Press(GameObject g, bool down)
        {
            var e = new PointerEventData(EventSystem.current) { pointerPress = g };
            if (down) foreach (var h in g.GetComponents<IPointerDownHandler>()) h.OnPointerDown(e);
            else foreach (var h in g.GetComponents<IPointerUpHandler>()) h.OnPointerUp(e);
        }
    }
}

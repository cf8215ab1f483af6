// Stand-in for UnityEngine.UI and UnityEngine.EventSystems: the widgets keep the state the game sets and raise
// their events when the start (or a test) clicks, types, toggles, drags or presses them. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool overrideSorting;
        public float scaleFactor = 1;
        public static void ForceUpdateCanvases() { }
    }
    public class CanvasGroup : Behaviour { public float alpha = 1; public bool interactable = true, blocksRaycasts = true, ignoreParentGroups; }
    public class CanvasRenderer : Component
    {
        float alpha = 1;
        public void SetAlpha(float a) { alpha = a; }
        public float GetAlpha() => alpha;
        public void SetColor(Color c) { alpha = c.a; }
    }
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform r, Vector2 screen, Camera cam, out Vector2 local)
        {
            local = r.InverseTransformPoint(new Vector3(screen.x - Screen.width / 2f, screen.y - Screen.height / 2f)); return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform r, Vector2 screen, Camera cam) => true;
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
        public Canvas canvas => GetComponentInParent<Canvas>();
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
        public void CrossFadeColor(Color c, float d, bool ignoreTimeScale, bool useAlpha) { color = c; }
        public virtual void SetNativeSize() { }
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
    }
    public class MaskableGraphic : Graphic { public bool maskable = true; }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public Font font;
        public TextAnchor alignment;
        public FontStyle fontStyle;
        public bool supportRichText = true, resizeTextForBestFit;
        public float lineSpacing = 1;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
        public float preferredWidth => text.Length * fontSize * 0.6f;
        public float preferredHeight => fontSize * 1.2f;
        public override string ToString() => text;
    }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite, overrideSprite;
        public Type type;
        public FillMethod fillMethod;
        public float fillAmount = 1;
        public bool fillClockwise = true, preserveAspect;
        public int fillOrigin;
        public Texture mainTexture => sprite?.texture;
    }
    public class RawImage : MaskableGraphic { public Texture texture; public Rect uvRect = new Rect(0, 0, 1, 1); }
    public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
    public class RectMask2D : UIBehaviour { }

    public struct ColorBlock { public Color normalColor, highlightedColor, pressedColor, disabledColor; public float colorMultiplier, fadeDuration; }
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public ColorBlock colors;
        public Image image { get => targetGraphic as Image ?? GetComponent<Image>(); set => targetGraphic = value; }
        public bool IsInteractable() => interactable && enabled;
        public virtual void OnPointerDown(PointerEventData e) { }
        public virtual void OnPointerUp(PointerEventData e) { }
        public virtual void Select() { }
    }
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData e) { if (IsActive() && IsInteractable()) onClick.Invoke(); }
    }
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        bool _isOn;
        ToggleGroup _group;
        public ToggleGroup group { get => _group; set { _group = value; value?.Register(this); } }
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return; _isOn = value;
                if (graphic != null) graphic.enabled = value;
                if (value && _group != null) _group.NotifyOn(this);
                onValueChanged.Invoke(value);
            }
        }
        public virtual void OnPointerClick(PointerEventData e) { if (IsActive() && IsInteractable()) isOn = !isOn; }
    }
    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff;
        internal void Register(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
        internal void NotifyOn(Toggle t) { foreach (var o in toggles.ToList()) if (o != t) o.isOn = false; }
        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn);
        public bool AnyTogglesOn() => toggles.Any(t => t.isOn);
        public void SetAllTogglesOff() { foreach (var t in toggles) t.isOn = false; }
    }
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1;
        public bool wholeNumbers;
        public RectTransform fillRect, handleRect;
        float _value;
        public float value
        {
            get => _value;
            set { var v = Mathf.Clamp(value, minValue, maxValue); if (wholeNumbers) v = Mathf.Round(v); if (v == _value) return; _value = v; onValueChanged.Invoke(v); }
        }
        public float normalizedValue { get => maxValue == minValue ? 0 : (value - minValue) / (maxValue - minValue); set => this.value = minValue + value * (maxValue - minValue); }
    }
    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        public float value, size = 1;
    }
    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public RectTransform content, viewport;
        public bool horizontal = true, vertical = true, inertia = true;
        public float verticalNormalizedPosition = 1, horizontalNormalizedPosition;
        public Vector2 velocity;
        public Vector2 normalizedPosition { get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; } }
        public void StopMovement() { velocity = Vector2.zero; }
    }
    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public Text textComponent;
        public Graphic placeholder;
        public int characterLimit;
        public ContentType contentType;
        public InputType inputType;
        public bool isFocused;
        string _text = "";
        public string text
        {
            get => _text;
            set { var v = value ?? ""; if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit); if (v == _text) return; _text = v; if (textComponent != null) textComponent.text = v; onValueChanged.Invoke(v); }
        }
        public void ActivateInputField() { isFocused = true; }
        public void DeactivateInputField() { isFocused = false; }
    }
    public class Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        public int value;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public TextAnchor childAlignment;
    }
    public class RectOffset { public int left, right, top, bottom; }
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Vector2 cellSize = new Vector2(100, 100), spacing;
        public Constraint constraint;
        public int constraintCount;
    }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing; public bool childForceExpandWidth = true, childForceExpandHeight = true, childControlWidth, childControlHeight; }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class LayoutElement : UIBehaviour { public float minWidth, minHeight, preferredWidth, preferredHeight, flexibleWidth, flexibleHeight; public bool ignoreLayout; }
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit, verticalFit;
    }
    public static class LayoutRebuilder { public static void ForceRebuildLayoutImmediate(RectTransform r) { } public static void MarkLayoutForRebuild(RectTransform r) { } }
    public class CanvasScaler : UIBehaviour { public Vector2 referenceResolution = new Vector2(1280, 720); public float matchWidthOrHeight; }
    public class GraphicRaycaster : UIBehaviour { }

    public struct UIVertex { public Vector3 position; public Vector3 normal; public Color32 color; public Vector2 uv0, uv1; public static UIVertex simpleVert => new UIVertex { color = Color.white }; }
    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        public int currentVertCount => verts.Count;
        public int currentIndexCount => verts.Count / 4 * 6;
        public void PopulateUIVertex(ref UIVertex v, int i) { v = verts[i]; }
        public void SetUIVertex(UIVertex v, int i) { verts[i] = v; }
        public void AddVert(UIVertex v) { verts.Add(v); }
        public void AddTriangle(int a, int b, int c) { }
        public void GetUIVertexStream(List<UIVertex> s) { s.AddRange(verts); }
        public void AddUIVertexTriangleStream(List<UIVertex> s) { verts.AddRange(s); }
        public void Clear() { verts.Clear(); }
        public void Dispose() { }
    }
    public interface IMeshModifier { void ModifyMesh(VertexHelper vh); }
    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        public Graphic graphic => GetComponent<Graphic>();
        public abstract void ModifyMesh(VertexHelper vh);
    }
    public class Shadow : BaseMeshEffect { public Color effectColor = Color.black; public Vector2 effectDistance = new Vector2(1, -1); public override void ModifyMesh(VertexHelper vh) { } }
    public class Outline : Shadow { }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { public BaseEventData() { } public BaseEventData(EventSystem es) { } public GameObject selectedObject; public bool used; public void Use() { used = true; } }
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem es) { }
        public Vector2 position, delta, pressPosition;
        public int pointerId, clickCount = 1;
        public InputButton button;
        public GameObject pointerPress, pointerEnter, pointerDrag;
        public RaycastResult pointerCurrentRaycast, pointerPressRaycast;
        public bool dragging;
    }
    public struct RaycastResult { public GameObject gameObject; public Vector3 worldPosition; public Vector2 screenPosition; }
    public class EventSystem : MonoBehaviour
    {
        static EventSystem _current;
        public static EventSystem current { get => _current != null ? _current : (_current = new GameObject("EventSystem").AddComponent<EventSystem>()); set => _current = value; }
        public GameObject currentSelectedGameObject;
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int id) => false;
        public void SetSelectedGameObject(GameObject g) { currentSelectedGameObject = g; }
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
        public List<Entry> delegates { get => triggers; set => triggers = value; }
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
        public static void Drag(GameObject g, Vector2 from, Vector2 to)
        {
            var e = new PointerEventData(EventSystem.current) { position = from, pressPosition = from, pointerDrag = g };
            foreach (var h in g.GetComponents<IPointerDownHandler>()) h.OnPointerDown(e);
            foreach (var h in g.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(e);
            e.delta = to - from; e.position = to; e.dragging = true;
            foreach (var h in g.GetComponents<IDragHandler>()) h.OnDrag(e);
        }
    }
}

// Stand-in for the engine's rendering, audio, animation, particle, physics and asset types. Nothing is drawn or
// played: they keep the state the game sets (sprite, colour, size, playing...) so that it can be read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Asset { public int width = 64, height = 64; public FilterMode filterMode; public TextureWrapMode wrapMode; }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D() : this(64, 64) { }
        public Texture2D(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }
        public Texture2D(int w, int h, TextureFormat f, bool mip) : this(w, h) { }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixels(Color[] c) { pixels = (Color[])c.Clone(); }
        public void SetPixels(int x, int y, int w, int h, Color[] c) { for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, c[j * w + i]); }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels32(Color32[] c) { for (int i = 0; i < c.Length && i < pixels.Length; i++) pixels[i] = c[i]; }
        public void Apply() { }
        public void Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }
        /// <summary>Keeps the bytes (no image decoding here) and reports success.</summary>
        public bool LoadImage(byte[] data) { raw = data; return data != null && data.Length > 0; }
        internal byte[] raw;
        /// <summary>A minimal uncompressed PNG of the pixels.</summary>
        public byte[] EncodeToPNG() => Png.Encode(width, height, pixels);
        public void ReadPixels(Rect r, int x, int y) { }
    }
    public class RenderTexture : Texture { public RenderTexture(int w, int h, int d) { width = w; height = h; } public static RenderTexture active; }
    public class Sprite : Asset
    {
        public Texture2D texture = new Texture2D();
        public Rect rect = new Rect(0, 0, 64, 64);
        public Vector2 pivot;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0));
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite { texture = t, rect = r, pivot = pivot, name = t?.name };
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot, float ppu) => Create(t, r, pivot);
    }
    public class Material : Asset
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Color color = Color.white;
        public Texture mainTexture;
        public Shader shader;
        public Material() { }
        public Material(Shader s) { shader = s; }
        public Material(Material m) { color = m.color; shader = m.shader; mainTexture = m.mainTexture; }
        public void SetFloat(string n, float v) { props[n] = v; }
        public float GetFloat(string n) => props.TryGetValue(n, out var v) ? (float)v : 0;
        public void SetColor(string n, Color c) { props[n] = c; }
        public Color GetColor(string n) => props.TryGetValue(n, out var v) ? (Color)v : Color.white;
        public void SetTexture(string n, Texture t) { props[n] = t; }
        public bool HasProperty(string n) => true;
    }
    public class Shader : Asset { public static Shader Find(string n) => new Shader { name = n }; }
    public class TextAsset : Asset { public string text = ""; public byte[] bytes = new byte[0]; }
    public class Font : Asset { }
    public class Mesh : Asset { }
    public class PhysicMaterial : Asset { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => new[] { material }; set { if (value.Length > 0) material = value[0]; } }
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public bool isVisible => enabled;
    }
    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer { }
    public class TrailRenderer : Renderer { public float time; public void Clear() { } }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public new Bounds bounds => new Bounds(transform.position, Vector3.Scale(sprite != null ? sprite.bounds.size : Vector3.zero, transform.lossyScale));
    }
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public float characterSize = 1;
        public TextAnchor anchor;
        public TextAlignment alignment;
        public Font font;
    }
    public enum TextAlignment { Left, Center, Right }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>() ?? Object.FindObjectOfType<Camera>();
        public float orthographicSize = 5, fieldOfView = 60, depth, nearClipPlane = 0.3f, farClipPlane = 1000;
        public bool orthographic = true;
        public Color backgroundColor;
        public CameraClearFlags clearFlags;
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)Screen.width / Screen.height;
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var d = p - transform.position; float s = Screen.height / (2 * orthographicSize);
            return new Vector3(Screen.width / 2f + d.x * s, Screen.height / 2f + d.y * s, d.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float s = 2 * orthographicSize / Screen.height;
            return transform.position + new Vector3((p.x - Screen.width / 2f) * s, (p.y - Screen.height / 2f) * s, p.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), Vector3.forward);
        public void Render() { }
    }
    public struct Ray { public Vector3 origin, direction; public Ray(Vector3 o, Vector3 d) { origin = o; direction = d; } }

    public class AudioClip : Asset { public float length = 1; public int samples, channels = 1, frequency = 8000; }
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public class AudioListener : Behaviour { public static float volume { get; set; } = 1; public static bool pause { get; set; } }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, time;
        public bool loop, mute, playOnAwake;
        public float spatialBlend, dopplerLevel = 1, spread, minDistance = 1, maxDistance = 500;
        public AudioRolloffMode rolloffMode;
        public bool isPlaying { get; private set; }
        public readonly List<string> Played = new List<string>();
        public void Play() { isPlaying = clip != null; if (clip != null) Played.Add(clip.name); }
        public void Play(ulong delay) { Play(); }
        public void PlayOneShot(AudioClip c) { if (c != null) Played.Add(c.name); }
        public void PlayOneShot(AudioClip c, float v) { PlayOneShot(c); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
    }

    public class RuntimeAnimatorController : Asset { }
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> p = new Dictionary<string, object>();
        public float speed = 1;
        public RuntimeAnimatorController runtimeAnimatorController;
        public string LastPlayed;
        public void Play(string state) { LastPlayed = state; }
        public void Play(string state, int layer) { Play(state); }
        public void Play(string state, int layer, float t) { Play(state); }
        public void SetTrigger(string n) { p[n] = true; }
        public void ResetTrigger(string n) { p.Remove(n); }
        public void SetBool(string n, bool v) { p[n] = v; }
        public bool GetBool(string n) => p.TryGetValue(n, out var v) && (bool)v;
        public void SetFloat(string n, float v) { p[n] = v; }
        public void SetInteger(string n, int v) { p[n] = v; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { normalizedTime = 1 };
    }
    public struct AnimatorStateInfo { public float normalizedTime, length; public bool IsName(string n) => true; }
    public class AnimationClip : Asset { public float length = 1; }
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool isPlaying => false;
        public bool Play() => true;
        public bool Play(string n) => true;
        public void Stop() { }
        public AnimationState this[string n] => new AnimationState();
    }
    public class AnimationState { public float speed = 1, time, normalizedTime; }

    public enum ParticleSystemSimulationSpace { Local, World }
    public class ParticleSystem : Component
    {
        public float startSize = 1, startSpeed = 1, startLifetime = 1, duration = 1, playbackSpeed = 1, startRotation, time;
        public Color startColor = Color.white;
        public bool loop = true, playOnAwake = true;
        public int maxParticles = 1000, particleCount;
        public bool isPlaying { get; private set; } = true;
        public bool isStopped => !isPlaying;
        public ParticleSystemSimulationSpace simulationSpace;
        public void Play() { isPlaying = true; }
        public void Play(bool children) { Play(); }
        public void Stop() { isPlaying = false; }
        public void Stop(bool children) { Stop(); }
        public void Pause() { isPlaying = false; }
        public void Clear() { particleCount = 0; }
        public void Emit(int n) { particleCount += n; }
        public bool IsAlive() => isPlaying;
        public bool IsAlive(bool c) => isPlaying;
        public ShapeModule shape => new ShapeModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public MainModule main => new MainModule(this);
        internal float radius = 1, arc = 360, rate = 10, shapeLength = 5;
        internal bool emissionEnabled = true;
        public struct ShapeModule
        {
            readonly ParticleSystem ps; internal ShapeModule(ParticleSystem p) { ps = p; }
            public float radius { get => ps.radius; set => ps.radius = value; }
            public float arc { get => ps.arc; set => ps.arc = value; }
            public float length { get => ps.shapeLength; set => ps.shapeLength = value; }
            public bool enabled { get => true; set { } }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem ps; internal EmissionModule(ParticleSystem p) { ps = p; }
            public bool enabled { get => ps.emissionEnabled; set => ps.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => new MinMaxCurve(ps.rate); set => ps.rate = value.constant; }
            public MinMaxCurve rate { get => new MinMaxCurve(ps.rate); set => ps.rate = value.constant; }
        }
        public struct MainModule
        {
            readonly ParticleSystem ps; internal MainModule(ParticleSystem p) { ps = p; }
            public MinMaxCurve startSize { get => new MinMaxCurve(ps.startSize); set => ps.startSize = value.constant; }
            public MinMaxCurve startSpeed { get => new MinMaxCurve(ps.startSpeed); set => ps.startSpeed = value.constant; }
            public MinMaxGradient startColor { get => new MinMaxGradient(ps.startColor); set => ps.startColor = value.color; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
        }
        public struct MinMaxCurve { public float constant; public MinMaxCurve(float c) { constant = c; } public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c); }
        public struct MinMaxGradient { public Color color; public MinMaxGradient(Color c) { color = c; } public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c); }
    }
    public class ParticleSystemRenderer : Renderer { }
    /// <summary>The engine's legacy particle components.</summary>
    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minSize = 1, maxSize = 1, minEnergy = 1, maxEnergy = 1, minEmission, maxEmission;
        public Vector3 worldVelocity, localVelocity, rndVelocity;
        public int particleCount;
        public void Emit() { particleCount++; }
        public void Emit(int n) { particleCount += n; }
        public void ClearParticles() { particleCount = 0; }
    }
    public class EllipsoidParticleEmitter : ParticleEmitter { public Vector3 ellipsoid; }
    public class ParticleRenderer : Renderer { public float maxParticleSize = 1; }
    public class ParticleAnimator : Component { public bool autodestruct; }

    public class Collider : Component { public bool enabled = true, isTrigger; public Bounds bounds => new Bounds(transform.position, Vector3.one); }
    public class Collider2D : Behaviour { public bool isTrigger; public Vector2 offset; }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
    public class SphereCollider : Collider { public float radius = 0.5f; public Vector3 center; }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one, center; }
    public class Rigidbody2D : Component { public Vector2 velocity; public float gravityScale = 1; public bool isKinematic; }
    public class Rigidbody : Component { public Vector3 velocity; public bool isKinematic, useGravity = true; }

    public static class GUI
    {
        public static Color color = Color.white;
        public static void DrawTexture(Rect r, Texture t) { }
        public static void Label(Rect r, string s) { }
        public static bool Button(Rect r, string s) => false;
    }

    /// <summary>Writes an uncompressed (stored deflate) PNG; enough for the share images the game saves.</summary>
    static class Png
    {
        public static byte[] Encode(int w, int h, Color[] px)
        {
            var raw = new System.IO.MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++) { Color32 c = px[y * w + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
            }
            var z = new System.IO.MemoryStream();
            using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            var o = new System.IO.MemoryStream();
            o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13]; Be(ihdr, 0, w); Be(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 6;
            Chunk(o, "IHDR", ihdr); Chunk(o, "IDAT", z.ToArray()); Chunk(o, "IEND", new byte[0]);
            return o.ToArray();
        }
        static void Be(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
        static void Chunk(System.IO.Stream o, string type, byte[] data)
        {
            var len = new byte[4]; Be(len, 0, data.Length); o.Write(len);
            var td = new byte[4 + data.Length]; System.Text.Encoding.ASCII.GetBytes(type).CopyTo(td, 0); data.CopyTo(td, 4);
            o.Write(td);
            uint crc = 0xffffffff;
            foreach (var b in td) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1; }
            var c = new byte[4]; Be(c, 0, (int)~crc); o.Write(c);
        }
    }
}

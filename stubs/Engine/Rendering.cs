// Stand-in for the engine's rendering, audio, animation, particle, physics and asset types. Nothing is drawn or
// played: they keep the state the game sets (sprite, colour, size, playing...) so that it can be read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Asset { public int width = 64, height = 64; }
    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D() : this(64, 64) { }
        public Texture2D(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public void SetPixels(Color[] c) { pixels = (Color[])c.Clone(); }
        public void SetPixels(int x, int y, int w, int h, Color[] c) { for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, c[j * w + i]); }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void Apply() { }
        /// <summary>Keeps the bytes (no image decoding here) and reports success.</summary>
        public bool LoadImage(byte[] data) { raw = data; return data != null && data.Length > 0; }
        internal byte[] raw;
        /// <summary>A minimal uncompressed PNG of the pixels.</summary>
        public byte[] EncodeToPNG() => Png.Encode(width, height, pixels);
    }
    public class Sprite : Asset
    {
        public Texture2D texture = new Texture2D();
        public Rect rect = new Rect(0, 0, 64, 64);
        public Vector2 pivot;
        /// <summary>
        /// Always centred at zero whatever the pivot, with a fixed 100 pixels per unit; Unity
        /// centres the bounds according to the pivot.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0));
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite { texture = t, rect = r, pivot = pivot, name = t?.name };
    }
    public class Material : Asset
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material() { }
        public void SetFloat(string n, float v) { props[n] = v; }
        public void SetColor(string n, Color c) { props[n] = c; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        /// <summary>
        /// Equals the enabled flag, where Unity reports whether any camera renders the object.
        /// </summary>
        public bool isVisible => enabled;
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public new Bounds bounds => new Bounds(transform.position, Vector3.Scale(sprite != null ? sprite.bounds.size : Vector3.zero, transform.lossyScale));
    }
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Falls back to any active camera when none is tagged MainCamera, where Unity returns
        /// null.
        /// </summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>() ?? Object.FindObjectOfType<Camera>();
        public float orthographicSize = 5;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float s = 2 * orthographicSize / Screen.height;
            return transform.position + new Vector3((p.x - Screen.width / 2f) * s, (p.y - Screen.height / 2f) * s, p.z);
        }
    }

    public class AudioClip : Asset { public float length = 1; }
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public class AudioListener : Behaviour { public static float volume { get; set; } = 1; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        public float spatialBlend, dopplerLevel = 1, spread, maxDistance = 500;
        public AudioRolloffMode rolloffMode;
        public bool isPlaying { get; private set; }
        public readonly List<string> Played = new List<string>();
        /// <summary>
        /// isPlaying stays true until Stop, even without loop, where Unity clears it when the clip
        /// ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; if (clip != null) Played.Add(clip.name); }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
    }
    public class Animation : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1, startSpeed = 1;
        public ShapeModule shape => new ShapeModule(this);
        public EmissionModule emission => new EmissionModule(this);
        internal float radius = 1, rate = 10, shapeLength = 5;
        public struct ShapeModule
        {
            readonly ParticleSystem ps; internal ShapeModule(ParticleSystem p) { ps = p; }
            public float radius { get => ps.radius; set => ps.radius = value; }
            public float length { get => ps.shapeLength; set => ps.shapeLength = value; }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem ps; internal EmissionModule(ParticleSystem p) { ps = p; }
            public MinMaxCurve rate { get => new MinMaxCurve(ps.rate); set => ps.rate = value.constant; }
        }
        public struct MinMaxCurve { public float constant; public MinMaxCurve(float c) { constant = c; } public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c); }
        public struct MinMaxGradient { public Color color; public MinMaxGradient(Color c) { color = c; } public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c); }
    }
    public class ParticleSystemRenderer : Renderer { }
    /// <summary>The engine's legacy particle components.</summary>
    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public float maxSize = 1, minEnergy = 1, maxEnergy = 1;
    }
    public class EllipsoidParticleEmitter : ParticleEmitter { }
    public class ParticleRenderer : Renderer { public float maxParticleSize = 1; }

    public class Collider2D : Behaviour { }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }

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

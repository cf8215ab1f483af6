// Stand-in for the engine flavour of the ZXing barcode library: a BarcodeWriter that renders to Color32[] pixels.
// The encoding itself is done by the real ZXing.Net package.
using UnityEngine;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    public class BarcodeWriter : BarcodeWriter<Color32[]>
    {
        public BarcodeWriter() { Renderer = new Color32Renderer(); }
    }
    public class Color32Renderer : IBarcodeRenderer<Color32[]>
    {
        public Color32[] Render(BitMatrix m, BarcodeFormat f, string content) => Render(m, f, content, null);
        public Color32[] Render(BitMatrix m, BarcodeFormat f, string content, EncodingOptions o)
        {
            var px = new Color32[m.Width * m.Height];
            Color32 black = Color.black, white = Color.white;
            for (int y = 0; y < m.Height; y++) for (int x = 0; x < m.Width; x++) px[y * m.Width + x] = m[x, y] ? black : white;
            return px;
        }
    }
}

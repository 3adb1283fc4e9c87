using UnityEngine;

namespace TeltaFen.UI
{
    /// <summary>
    /// 猫按钮图标: 64x64 白色猫头剪影, 带抗锯齿软边。
    /// The cat button's icon: a 64x64 white cat head silhouette, antialiased with
    /// soft edges.
    /// </summary>
    internal static class CatIcon
    {
        /// <summary>
        /// Texture side in pixels; a 4x4 supersample grid gives 16 samples per pixel.
        /// </summary>
        private const int Size = 64;
        private const int Supersample = 4;

        private static Sprite sprite;

        public static Sprite Get()
        {
            // Built once and cached; later calls reuse the same sprite and texture.
            if (sprite != null) return sprite;

            var tex = new Texture2D(Size, Size, TextureFormat.RGBA32, false);
            tex.name = "jalnomex-cat-icon";
            // 双线性过滤,让弧线边缘平滑。
            // Bilinear filtering keeps the curves smooth.
            tex.filterMode = FilterMode.Bilinear;
            // Clamp keeps bilinear filtering from bleeding pixels from the opposite edge into the
            // border.
            tex.wrapMode = TextureWrapMode.Clamp;

            // 每像素 4x4 覆采样、按覆盖度设 alpha,做出软边。
            // 4x4 supersampling per pixel; alpha follows the coverage for soft edges.
            var pixels = new Color32[Size * Size];
            for (int y = 0; y < Size; y++)
            {
                for (int x = 0; x < Size; x++)
                {
                    int cov = 0;
                    for (int sy = 0; sy < Supersample; sy++)
                    {
                        for (int sx = 0; sx < Supersample; sx++)
                        {
                            // Maps each sample to [-1, 1]; for x = 0, sx = 0: (0 + 0.125) / 64 * 2
                            // - 1 ≈ -0.996.
                            float cx = (x + (sx + 0.5f) / Supersample) / Size * 2f - 1f;
                            float cy = (y + (sy + 0.5f) / Supersample) / Size * 2f - 1f;
                            if (Inside(cx, cy)) cov++;
                        }
                    }
                    // Alpha scales with coverage, e.g. 8 of 16 samples inside gives 255 * 8 / 16 =
                    // 127.
                    pixels[y * Size + x] = new Color32(255, 255, 255, (byte)(255 * cov / 16));
                }
            }
            tex.SetPixels32(pixels);
            // Second argument true frees the CPU copy, so the pixels cannot be read or edited
            // afterwards.
            tex.Apply(false, true);

            // 100 pixels per unit and a centered pivot; the 64x64 rect covers the whole texture.
            sprite = Sprite.Create(tex, new Rect(0, 0, Size, Size), new Vector2(0.5f, 0.5f), 100f);
            sprite.name = "jalnomex-cat-icon";
            return sprite;
        }

        private static bool Inside(float x, float y)
        {
            // 头是一个椭圆加两个三角形耳朵;眼睛(两个椭圆)和鼻子(一个三角形)挖空。
            // The head is an ellipse plus two triangular ears; the eyes (two ellipses)
            // and the nose (one triangle) are cut out.
            bool silhouette = Ellipse(x, y, 0.00f, -0.14f, 0.80f, 0.64f)
                || Triangle(x, y, -0.74f, 0.00f, -0.62f, 0.92f, -0.12f, 0.45f)
                || Triangle(x, y, 0.74f, 0.00f, 0.62f, 0.92f, 0.12f, 0.45f);
            // Samples outside the head and ears stay transparent before the eye and nose cut-outs
            // are tested.
            if (!silhouette)
                return false;
            bool eyes = Ellipse(x, y, -0.32f, -0.08f, 0.12f, 0.17f) || Ellipse(x, y, 0.32f, -0.08f, 0.12f, 0.17f);
            bool nose = Triangle(x, y, -0.09f, -0.31f, 0.09f, -0.31f, 0.00f, -0.42f);
            return !eyes && !nose;
        }

        private static bool Ellipse(float x, float y, float cx, float cy, float rx, float ry)
        {
            float dx = (x - cx) / rx;
            float dy = (y - cy) / ry;
            // Points on the ellipse edge count as inside.
            return dx * dx + dy * dy <= 1f;
        }

        private static bool Triangle(float x, float y, float ax, float ay, float bx, float by, float cx, float cy)
        {
            float d1 = (x - bx) * (ay - by) - (ax - bx) * (y - by);
            float d2 = (x - cx) * (by - cy) - (bx - cx) * (y - cy);
            float d3 = (x - ax) * (cy - ay) - (cx - ax) * (y - ay);
            // Signs of the three edge cross products; a point is inside when they do not disagree,
            // which holds for either winding order.
            bool neg = d1 < 0f || d2 < 0f || d3 < 0f;
            bool pos = d1 > 0f || d2 > 0f || d3 > 0f;
            // Points on an edge, where a product is zero, count as inside.
            return !(neg && pos);
        }
    }
}

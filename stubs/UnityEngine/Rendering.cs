// Stand-in for the Unity engine's renderers, sprites, textures, materials and GPU copies: plain holders of their
// values. Nothing is drawn; a blit or a texture copy keeps the destination as it is.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        [SerializeField] Bounds m_LocalBounds = new Bounds(Vector3.zero, Vector3.one);
        [SerializeField] string m_SortingLayerName = "Default";
        [SerializeField] int m_SortingOrder;
        MaterialPropertyBlock propertyBlock;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        /// <summary>
        /// Visible here means enabled and active in the hierarchy, with no camera involved, whereas
        /// the engine counts a renderer as visible only when some camera sees it.
        /// </summary>
        public bool isVisible => m_Enabled && gameObject.activeInHierarchy;
        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }

        /// <summary>The renderer's own copy of its material, made on first use as the engine makes it.</summary>
        public Material material
        {
            get
            {
                if (m_Material == null || m_Material.owner != this) m_Material = new Material(m_Material ?? new Material()) { owner = this };
                return m_Material;
            }
            set => m_Material = value;
        }

        /// <summary>The world box of the drawn mesh: its local box placed by the transform.</summary>
        public Bounds bounds
        {
            get
            {
                // The local box is scaled but never rotated, so a rotated object keeps its
                // unrotated size here, while the engine's world box grows to enclose the rotated
                // mesh.
                Vector3 scale = transform.lossyScale;
                Vector3 size = Vector3.Scale(m_LocalBounds.size, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)));
                return new Bounds(transform.TransformPoint(m_LocalBounds.center), size);
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties) => propertyBlock = properties;
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        [SerializeField] float m_Time = 5f;

        public float time { get => m_Time; set => m_Time = value; }
    }

    public sealed class Sprite : Object
    {
        [SerializeField] Rect m_Rect = new Rect(0f, 0f, 100f, 100f);
        [SerializeField] float m_PixelsPerUnit = 100f;

        public Sprite() { }

        /// <summary>Its box in world units around its centre.</summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f));
    }

    public class Texture : Object
    {
        [SerializeField] int m_Width = 100;
        [SerializeField] int m_Height = 100;

        internal Texture() { }

        internal Texture(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public int width => m_Width;
        public int height => m_Height;
    }

    public enum TextureFormat { ARGB32 = 5 }

    public enum RenderTextureFormat { ARGB32 = 0 }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;

        internal Texture2D() { }

        public Texture2D(int width, int height) : base(width, height) { }

        /// <summary>
        /// The format and mip flag are dropped; only the size is kept.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height) { }

        public void SetPixel(int x, int y, Color color)
        {
            // Coordinates outside the texture are ignored here, whereas the engine clamps or wraps
            // them according to the texture's wrap mode.
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            if (pixels == null) pixels = new Color[width * height];
            pixels[y * width + x] = color;
        }

        /// <summary>
        /// Empty here; the engine uploads the set pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public sealed class RenderTexture : Texture
    {
        internal RenderTexture() { }

        public RenderTexture(int width, int height, int depth) : base(width, height) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : base(width, height) { }

        /// <summary>
        /// Empty here; the engine frees the texture's GPU memory.
        /// </summary>
        public void Release() { }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        internal Shader() { }

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal Renderer owner;

        internal Material() { }

        public Material(Material source)
        {
            name = source.name;
            foreach (var pair in source.values) values[pair.Key] = pair.Value;
        }

        public void SetFloat(string name, float value) => values[name] = value;
        public void SetColor(string name, Color value) => values[name] = value;
        public void SetVector(string name, Vector4 value) => values[name] = value;
        public void SetTexture(string name, Texture value) => values[name] = value;
    }

    public sealed class MaterialPropertyBlock
    {
        readonly Dictionary<int, object> values = new Dictionary<int, object>();

        public void SetFloat(int nameID, float value) => values[nameID] = value;
        public void SetColor(int nameID, Color value) => values[nameID] = value;
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }

        public static void CopyTexture(Texture src, int srcElement, int srcMip, Texture dst, int dstElement, int dstMip) { }
    }

    /// <summary>The immediate-mode GUI: what the OnGUI calls of the last frame drew, with its tint (the renderer's part, held).</summary>
    public static class GUI
    {
        internal static readonly List<(Rect position, Texture image, Color color)> drawn = new List<(Rect, Texture, Color)>();

        public static IReadOnlyList<(Rect position, Texture image, Color color)> Drawn => drawn;

        public static Color color { get; set; } = Color.white;

        public static void DrawTexture(Rect position, Texture image) => drawn.Add((position, image, color));
    }

    public enum GradientMode { Blend, Fixed }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
    }

    /// <summary>Colour and alpha keys over 0..1, blended linearly or held, as the engine evaluates them.</summary>
    [Serializable]
    public class Gradient
    {
        [SerializeField] GradientColorKey[] m_ColorKeys = { new GradientColorKey { color = Color.white, time = 0f }, new GradientColorKey { color = Color.white, time = 1f } };
        [SerializeField] GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey { alpha = 1f, time = 0f }, new GradientAlphaKey { alpha = 1f, time = 1f } };
        [SerializeField] GradientMode m_Mode;

        public Color Evaluate(float time)
        {
            Color c = Key(m_ColorKeys, k => k.time, time, (a, b, t) => Color.Lerp(a.color, b.color, t));
            c.a = Key(m_AlphaKeys, k => k.time, time, (a, b, t) => Mathf.Lerp(a.alpha, b.alpha, t));
            return c;
        }

        T Key<K, T>(K[] keys, Func<K, float> timeOf, float time, Func<K, K, float, T> blend)
        {
            K[] sorted = (K[])keys.Clone();
            Array.Sort(sorted, (a, b) => timeOf(a).CompareTo(timeOf(b)));
            if (time <= timeOf(sorted[0])) return blend(sorted[0], sorted[0], 0f);
            for (int i = 1; i < sorted.Length; i++)
            {
                if (time > timeOf(sorted[i])) continue;
                if (m_Mode == GradientMode.Fixed) return blend(sorted[i], sorted[i], 0f);
                float span = timeOf(sorted[i]) - timeOf(sorted[i - 1]);
                return blend(sorted[i - 1], sorted[i], span <= 0f ? 1f : (time - timeOf(sorted[i - 1])) / span);
            }
            return blend(sorted[sorted.Length - 1], sorted[sorted.Length - 1], 0f);
        }
    }
}

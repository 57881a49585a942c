// Stand-in for the Unity engine's rendering types (UnityEngine.Texture, Texture2D, Material,
// Shader, Renderer, MeshRenderer, LineRenderer, Animator): state only, nothing is drawn.
// Texture2D keeps pixels only once the code sets or reads them; LoadImage takes the size from a
// PNG or JPEG header.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public TextureWrapMode wrapMode;
    }

    public class Texture2D : Texture
    {
        static Texture2D white;
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        public TextureFormat format { get; private set; }

        public static Texture2D whiteTexture
        {
            get
            {
                if (white == null)
                {
                    white = new Texture2D(4, 4);
                    white.pixels = new Color[16];
                    for (int i = 0; i < 16; i++) white.pixels[i] = Color.white;
                }
                return white;
            }
        }

        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Clamp)
            {
                x = x < 0 ? 0 : x >= width ? width - 1 : x;
                y = y < 0 ? 0 : y >= height ? height - 1 : y;
            }
            else
            {
                x = (x % width + width) % width;
                y = (y % height + height) % height;
            }
            if (pixels == null) pixels = new Color[width * height];
            return y * width + x;
        }

        public Color GetPixel(int x, int y) { return pixels == null ? default(Color) : pixels[Index(x, y)]; }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            int i = Index(x, y);
            pixels[i] = color;
        }

        /// <summary>
        /// Does nothing here, whereas Unity's Apply uploads the SetPixel changes to the GPU; this
        /// stub's GetPixel reads the stored pixels directly, so changes show without calling it.
        /// </summary>
        public void Apply() { }

        // Reads the size from a PNG IHDR or a JPEG SOFn header; other data gives Unity's 8x8
        // error image and false.
        public bool LoadImage(byte[] data)
        {
            int w = 0, h = 0;
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G'
                && data[12] == 'I' && data[13] == 'H' && data[14] == 'D' && data[15] == 'R')
            {
                w = BigEndian(data, 16, 4);
                h = BigEndian(data, 20, 4);
            }
            else if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length && data[i] == 0xFF;)
                {
                    int marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = BigEndian(data, i + 5, 2);
                        w = BigEndian(data, i + 7, 2);
                        break;
                    }
                    i += 2 + BigEndian(data, i + 2, 2);
                }
            }
            bool ok = w > 0 && h > 0;
            width = ok ? w : 8;
            height = ok ? h : 8;
            // The image data itself is never decoded, so any stored pixels are dropped and
            // GetPixel then gives the default colour, whereas Unity fills the texture with the
            // decoded image.
            pixels = null;
            return ok;
        }

        static int BigEndian(byte[] d, int at, int n)
        {
            int v = 0;
            for (int i = 0; i < n; i++) v = v << 8 | d[at + i];
            return v;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new Shader carrying the name, even when no shader has that name, unlike
        /// Unity's Shader.Find, which returns null when the shader is not found.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props;

        public Material(Shader shader) { this.shader = shader; props = new Dictionary<string, object>(); }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            props = new Dictionary<string, object>(source.props);
        }

        public Shader shader;
        public int renderQueue = 2000;
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        T Get<T>(string name) { object v; return props.TryGetValue(name, out v) ? (T)v : default(T); }

        public void SetFloat(string name, float value) { props[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetColor(string name, Color value) { props[name] = value; }
        public Color GetColor(string name) { return Get<Color>(name); }
        public void SetVector(string name, Vector4 value) { props[name] = value; }
        public Vector4 GetVector(string name) { return Get<Vector4>(name); }
        public void SetTexture(string name, Texture value) { props[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name); }
    }

    public class Renderer : Component
    {
        bool instanced;
        Material shared;

        public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }

        // Reading material gives this renderer its own copy of the shared one, as in Unity.
        public Material material
        {
            get
            {
                if (!instanced && shared != null) { shared = new Material(shared); instanced = true; }
                return shared;
            }
            set { shared = value; instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public Color startColor = Color.white, endColor = Color.white;

        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class Animator : Behaviour
    {
        // States passed to Play, in order (no animation runs).
        public readonly List<string> Played = new List<string>();

        public void Play(string stateName) { Played.Add(stateName); }
    }
}

// Stand-in for the Unity engine (UnityEngine.JsonUtility, ColorUtility, ScreenCapture, SystemInfo;
// the namespace UnityEngine.UI): plain implementations of what the code calls.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class JsonUtility
    {
        // Public fields in declaration order; null strings as "", enums as numbers, as Unity writes them.
        public static string ToJson(object obj)
        {
            var sb = new StringBuilder();
            Write(sb, obj);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object v)
        {
            if (v == null || v is string)
            {
                sb.Append('"');
                foreach (char c in (string)v ?? "")
                {
                    if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                    else if (c == '\n') sb.Append("\\n");
                    else if (c == '\r') sb.Append("\\r");
                    else if (c == '\t') sb.Append("\\t");
                    else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else sb.Append(c);
                }
                sb.Append('"');
            }
            else if (v is bool) sb.Append((bool)v ? "true" : "false");
            else if (v is Enum) sb.Append(Convert.ToInt64(v));
            else if (v is float || v is double) sb.Append(((IFormattable)v).ToString("R", CultureInfo.InvariantCulture));
            else if (v.GetType().IsPrimitive) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (v is IList)
            {
                sb.Append('[');
                int i = 0;
                foreach (object e in (IList)v) { if (i++ > 0) sb.Append(','); Write(sb, e); }
                sb.Append(']');
            }
            else
            {
                sb.Append('{');
                int i = 0;
                // Every public instance field is written here, [NonSerialized] ones included, and
                // private [SerializeField] fields are not, unlike Unity's JsonUtility.
                foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.MetadataToken))
                {
                    if (i++ > 0) sb.Append(',');
                    sb.Append('"').Append(f.Name).Append("\":");
                    Write(sb, f.GetValue(v));
                }
                sb.Append('}');
            }
        }
    }

    public static class ColorUtility
    {
        static readonly string[] names =
        {
            "red", "ff0000", "cyan", "00ffff", "blue", "0000ff", "darkblue", "0000a0", "lightblue", "add8e6",
            "purple", "800080", "yellow", "ffff00", "lime", "00ff00", "fuchsia", "ff00ff", "white", "ffffff",
            "silver", "c0c0c0", "grey", "808080", "gray", "808080", "black", "000000", "orange", "ffa500",
            "brown", "a52a2a", "maroon", "800000", "green", "008000", "olive", "808000", "navy", "000080",
            "teal", "008080", "aqua", "00ffff", "magenta", "ff00ff",
        };

        // "#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA" or a colour name.
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default(Color);
            if (string.IsNullOrEmpty(htmlString)) return false;
            string hex;
            if (htmlString[0] == '#') hex = htmlString.Substring(1);
            else
            {
                int i = Array.IndexOf(names, htmlString.ToLowerInvariant());
                if (i < 0 || i % 2 == 1) return false;
                hex = names[i + 1];
            }
            if (hex.Length == 3 || hex.Length == 4) hex = string.Concat(hex.Select(c => new string(c, 2)));
            if (hex.Length == 6) hex += "ff";
            uint v;
            if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out v)) return false;
            color = new Color((v >> 24) / 255f, (v >> 16 & 255) / 255f, (v >> 8 & 255) / 255f, (v & 255) / 255f);
            return true;
        }
    }

    public static class ScreenCapture
    {
        // Writes a blank 1x1 PNG at the path (relative paths from the working folder, as on desktop).
        public static void CaptureScreenshot(string filename)
        {
            // The file is written at once, whereas Unity saves the rendered frame after the
            // current frame ends.
            string path = Path.GetFullPath(filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
        }
    }

    public static class SystemInfo
    {
        static string id;

        // Stable per machine: MD5 of /etc/machine-id, else of the machine name.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id == null)
                {
                    string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                    using (var md5 = MD5.Create())
                        id = string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(seed)).Select(b => b.ToString("x2")));
                }
                return id;
            }
        }
    }
}

namespace UnityEngine.UI
{
    internal static class Placeholder { }
}

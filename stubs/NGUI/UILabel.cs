// Stand-in for NGUI (UILabel): no font rendering. Text is laid out with fixed metrics: a character is
// fontSize/2 wide (fontSize for CJK and other wide characters), a line is fontSize high; lines wrap
// character by character at the widget width (except ResizeFreely) and start at the widget's top-left.
// BBCode tags ([url=..], [/url], [b], [-], [ff0000] ...) print nothing.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
    // The int values reach Lua.
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    public delegate string ModifierFunc(string s);

    static readonly Regex Tag = new Regex(@"\G\[(?:-|/?[bisuc]|/?su[bp]|/url|url=([^\]]*)|[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?)\]");

    string mText = "";
    int mFontSize = 16;
    Overflow mOverflow = Overflow.ShrinkContent;

    public FontStyle fontStyle { get; set; }
    public Color effectColor { get; set; } = Color.black;
    public Color gradientTop { get; set; } = Color.white;
    public Color gradientBottom { get; set; } = new Color(0.7f, 0.7f, 0.7f);

    public string text { get { return mText; } set { mText = value ?? ""; MarkAsChanged(); } }
    public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Max(1, value); MarkAsChanged(); } }
    public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; MarkAsChanged(); } }

    // Size of the printed text (ShrinkContent prints at the largest size up to fontSize that fits the widget).
    public Vector2 printedSize
    {
        get
        {
            int size;
            List<List<Glyph>> lines = Print(out size);
            float w = 0f;
            foreach (var l in lines) w = Mathf.Max(w, Width(l, size));
            return new Vector2(w, lines.Count * size);
        }
    }

    struct Glyph { public char c; public int src; public string url; }

    static float Advance(char c, int size) { return c >= '\u2e80' ? size : size * 0.5f; }

    static float Width(List<Glyph> line, int size)
    {
        float w = 0f;
        foreach (var g in line) w += Advance(g.c, size);
        return w;
    }

    // Lines of printable characters; maxWidth <= 0 breaks only at '\n'.
    static List<List<Glyph>> Layout(string s, int size, float maxWidth)
    {
        var lines = new List<List<Glyph>> { new List<Glyph>() };
        float x = 0f;
        string url = null;
        for (int i = 0; i < s.Length; i++)
        {
            Match m = s[i] == '[' ? Tag.Match(s, i) : null;
            if (m != null && m.Success)
            {
                if (m.Value == "[/url]") url = null;
                else if (m.Groups[1].Success) url = m.Groups[1].Value;
                i += m.Length - 1;
                continue;
            }
            if (s[i] == '\n') { lines.Add(new List<Glyph>()); x = 0f; continue; }
            float adv = Advance(s[i], size);
            if (maxWidth > 0f && x > 0f && x + adv > maxWidth) { lines.Add(new List<Glyph>()); x = 0f; }
            lines[lines.Count - 1].Add(new Glyph { c = s[i], src = i, url = url });
            x += adv;
        }
        if (s.Length == 0) lines.Clear();
        return lines;
    }

    float WrapWidth { get { return mOverflow == Overflow.ResizeFreely ? 0f : mWidth; } }

    List<List<Glyph>> Print(out int size)
    {
        size = mFontSize;
        List<List<Glyph>> lines = Layout(mText, size, WrapWidth);
        if (mOverflow == Overflow.ShrinkContent)
            while (size > 1 && lines.Count * size > mHeight) lines = Layout(mText, --size, WrapWidth);
        else if (mOverflow == Overflow.ClampContent && lines.Count * size > mHeight)
            lines.RemoveRange(mHeight / size, lines.Count - mHeight / size);
        return lines;
    }

    // ResizeFreely sizes the widget to the text; ResizeHeight sets the height for the wrapped text.
    protected override void MarkAsChanged()
    {
        if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
        Vector2 ps = printedSize;
        if (mOverflow == Overflow.ResizeFreely) mWidth = Mathf.Max(2, Mathf.CeilToInt(ps.x));
        mHeight = Mathf.Max(2, Mathf.CeilToInt(ps.y));
    }

    // True when all of text fits into width x height; final is the part that fits (all of it then).
    public bool Wrap(string text, out string final, int height)
    {
        List<List<Glyph>> lines = Layout(text ?? "", mFontSize, WrapWidth);
        int fit = Mathf.Max(0, height / mFontSize);
        final = text ?? "";
        if (lines.Count <= fit) return true;
        int end = 0;
        for (int i = 0; i < fit; i++)
            if (lines[i].Count > 0) end = lines[i][lines[i].Count - 1].src + 1;
        final = final.Substring(0, end);
        return false;
    }

    // The [url=...] target of the printed character under the world point, or null.
    public string GetUrlAtPosition(Vector3 worldPos)
    {
        Vector3 p = transform.InverseTransformPoint(worldPos);
        Vector3[] c = localCorners;
        int size;
        List<List<Glyph>> lines = Print(out size);
        float row = (c[1].y - p.y) / size;
        if (row < 0f || row >= lines.Count) return null;
        float x = c[0].x;
        foreach (var g in lines[(int)row])
        {
            float adv = Advance(g.c, size);
            if (p.x >= x && p.x < x + adv) return g.url;
            x += adv;
        }
        return null;
    }
}

// Stand-in for UnityEngine.Font and CharacterInfo (Unity engine): a font with fixed Arial-like glyph metrics (in pixels at the asked size).
namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;
        public int advance { get; set; }
        public int glyphWidth { get; set; }
        public int glyphHeight { get; set; }
        public int bearing { get; set; }
        public int minX { get; set; }
        public int maxX { get; set; }
        public int minY { get; set; }
        public int maxY { get; set; }
    }

    public class Font : Object
    {
        static Font arial;
        // The font Unity's Text starts with (its built-in Arial).
        internal static Font Arial { get { if (arial == null) arial = new Font("Arial"); return arial; } }

        public Font() { objName = ""; }
        public Font(string name) { objName = name; }

        public int fontSize { get; internal set; } = 16;
        public bool dynamic { get { return true; } }
        public int ascent { get { return Mathf.RoundToInt(fontSize * 0.9f); } }
        public int lineHeight { get { return Mathf.RoundToInt(fontSize * 1.15f); } }

        public bool HasCharacter(char c) { return true; }
        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }

        public bool GetCharacterInfo(char ch, out CharacterInfo info) { return GetCharacterInfo(ch, out info, 0, FontStyle.Normal); }
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) { return GetCharacterInfo(ch, out info, size, FontStyle.Normal); }
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            int px = size > 0 ? size : fontSize;
            float em = Em(ch) * (style == FontStyle.Bold || style == FontStyle.BoldAndItalic ? 1.08f : 1f);
            int advance = Mathf.RoundToInt(em * px);
            int width = char.IsWhiteSpace(ch) ? 0 : advance;
            int height = char.IsWhiteSpace(ch) ? 0 : Mathf.RoundToInt(px * (char.IsLower(ch) ? 0.52f : 0.72f));
            info = new CharacterInfo { index = ch, size = size, style = style, advance = advance, glyphWidth = width, glyphHeight = height, minX = 0, maxX = width, minY = 0, maxY = height };
            return true;
        }

        // Advance in ems, close to Arial's.
        static float Em(char c)
        {
            if (c == ' ') return 0.28f;
            if ("il.,:;'|!".IndexOf(c) >= 0) return 0.22f;
            if ("fjtrI[]()-/\"".IndexOf(c) >= 0) return 0.3f;
            if ("mwMW@".IndexOf(c) >= 0) return 0.85f;
            if (char.IsUpper(c)) return 0.68f;
            if (char.IsDigit(c) || char.IsLower(c)) return 0.55f;
            return 0.58f;
        }
    }
}

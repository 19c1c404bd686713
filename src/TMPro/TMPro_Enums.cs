/*
 * Declares the enums and plain data structs that text layout code shares. They cover style flags,
 * alignment and anchor choices, masking and texture-mapping modes, and records of mesh buffers,
 * per-character geometry, per-line counts and word-wrap progress. The structs hold only public
 * fields. Copying one is therefore independent of the original, except that both copies still
 * share the same arrays.
 */
using UnityEngine;


namespace TMPro
{
    /// <summary>
    /// The base styles are powers of two, so the combined members are bitwise ORs: BoldItalic is
    /// 1|2 = 3 and BoldItalicUnderline is 7.
    /// </summary>
    public enum FontStyles
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        BoldItalic = Bold | Italic,
        BoldUnderline = Bold | Underline,
        BoldItalicUnderline = Bold | Italic | Underline,
        ItalicUnderline = Italic | Underline
    }


    public enum AlignmentTypes
    {
        Left,
        Center,
        Right,
        Justified
    }


    public enum AnchorPositions
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
        BaseLine
    }


    public enum MaskingTypes
    {
        MaskOff = 0,
        MaskHard = 1,
        MaskSoft = 2
    }


    public enum MaskingOffsetMode
    {
        Percentage,
        Pixel
    }


    public enum TextureMappingOptions
    {
        Character,
        Line,
        Paragraph,
        MatchAspect
    }


    public enum Compute_DistanceTransform_EventTypes
    {
        Processing, Completed
    }


    // Structure used to track information about the mesh
    public struct TMPro_MeshInfo
    {
        public Vector3[] vertices;
        public Vector2[] uv0s;
        public Vector2[] uv2s;
        public Color32[] vertexColors;
        public Vector3[] normals; // Used by CurvedText.
        public Vector4[] tangents; // Used by CurvedText.
    }


    /// <summary>
    /// Holds the layout counters and position at one point in the text; assigning it copies
    /// everything, including the embedded LineInfo.
    /// </summary>
    public struct WordWrapState
    {
        public int previous_WordBreak;
        public int total_CharacterCount;
        public int visible_CharacterCount;
        public float maxLineLength;
        public int wordCount;
        public FontStyles fontStyle;

        public float fontScale;

        public float xAdvance;
        public float baselineOffset;
        public LineInfo lineInfo;
        public Color32 vertexColor;
        public Extents meshExtents;
    }


    /// <summary>
    /// Being shorts, the line, character, index and vertex fields cannot go above 32767.
    /// </summary>
    public struct TMPro_CharacterInfo
    {
        public char character;
        public short lineNumber;
        public short charNumber;
        public short index;
        public short vertexIndex;
        public Vector3 bottomLeft;
        public Vector3 topRight;
        public float topLine;
        public float baseLine;
        public float bottomLine;
        public float aspectRatio;
        public float scale;
        public Color32 color;
        public FontStyles style;
        public bool isVisible;
    }


    public struct TMPro_TextMetrics
    {
        public int characterCount;
        public int wordCount;
        public int spaceCount;
        public int lineCount;
        public Rect textRect;
    }

    public struct LineInfo
    {
        public int characterCount;
        public int spaceCount;
        public int wordCount;
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public float lineLength;
        public Extents lineExtents;
    }
}

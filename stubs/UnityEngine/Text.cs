// Stand-in for the Unity engine (UnityEngine): TextMesh, Font and the text enums; the text and its settings are kept and read back, nothing is drawn.
namespace UnityEngine
{
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }

    public sealed class Font : Object
    {
        Material mat;
        internal Font() { }
        /// <summary>The material the font draws with, made on first use.</summary>
        public Material material { get { return mat ?? (mat = new Material((Shader)null) { name = "Font Material" }); } set { mat = value; } }
    }

    /// <summary>A text drawn in the scene; it brings the MeshRenderer that would draw it.</summary>
    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor anchor;
        public TextAlignment alignment;
        public float characterSize = 1f;
        public float offsetZ;
    }
}

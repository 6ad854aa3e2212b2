// A stand-in for Unity's engine: the immediate GUI, which records what it draws instead of drawing
// it, the UI's Text and CanvasGroup, and the rendering calls, which keep sizes and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        static readonly Stack<Vector2> groups = new Stack<Vector2>();
        static Vector2 origin;
        internal static Vector2? click;
        internal static string typed;
        internal static int focus = -1, fields;

        public static GUISkin skin;
        public static Color color = new Color(1, 1, 1, 1);
        public static Matrix4x4 matrix = Matrix4x4.identity;

        static bool Draw(string kind, string text, Rect r)
        {
            Rect screen = matrix.Map(new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height));
            Host.Drawn.Add((kind, text, screen));
            return click is Vector2 at && screen.Contains(at);
        }

        public static bool Button(Rect position, string text) => Draw("button", text, position);

        public static bool Button(Rect position, GUIContent content) => Button(position, content.text);

        public static void Label(Rect position, string text) => Draw("label", text, position);

        // A click inside a field gives it the keyboard; text typed later is added to it.
        public static string TextField(Rect position, string text)
        {
            int id = fields++;
            if (id == focus && typed != null) text += typed;
            if (Draw("field", text, position)) focus = id;
            return text;
        }

        public static void BeginGroup(Rect position)
        {
            groups.Push(origin);
            origin = new Vector2(origin.x + position.x, origin.y + position.y);
        }

        public static void EndGroup() => origin = groups.Pop();
    }

    public class GUIContent
    {
        public string text;

        public GUIContent(string text) => this.text = text;
    }

    public class GUISkin : Object
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

        public GUIStyle GetStyle(string styleName) =>
            styles.TryGetValue(styleName, out GUIStyle s) ? s : styles[styleName] = new GUIStyle();
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
        public int fontSize;
        public RectOffset padding;
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class Texture : Object
    {
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public class Texture2D : Texture
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) => (this.width, this.height) = (width, height);

        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            (this.width, this.height) = (width, height);
            return true;
        }

        /// <summary>
        /// Copies no pixels in this stub; Unity reads the screen into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
        }

        public int passCount => 1;

        public bool SetPass(int pass) => true;

        public void SetTexture(string propertyName, Texture texture) => textures[propertyName] = texture;
    }

    public static class GL
    {
        public const int QUADS = 7;

        /// <summary>
        /// All GL calls do nothing in this stub; Unity issues the drawing commands.
        /// </summary>
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void MultiTexCoord(int unit, Vector3 v) { }
        public static void Vertex3(float x, float y, float z) { }
    }

    public class Camera : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

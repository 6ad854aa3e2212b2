/*
 * Draws an immediate-mode GUI from lists set in the Inspector: buttons, text fields and labels.
 * Each element is placed with 0..1 fractions of a reference resolution read from Game. OnGUI
 * scales everything by the ratio of the real screen to that reference. A button click calls a
 * method by name on the same component, which subclasses such as MenuScript supply. Each element
 * overwrites styles in Game's shared skin before it is drawn.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MyText
{
    public string name = "Name";
    [Range(0, 1)]
    public float x;
    [Range(0, 1)]
    public float y;
    [Range(0, 1)]
    public float width = .5f;
    [Range(0, 1)]
    public float height = .5f;
    public string text = "Text";
    [Range(0, 1)]
    public float alpha = 1;
}

[System.Serializable]
public class MyButton
{
    public string name = "Name";
    [Range(0, 1)]
    public float x;
    [Range(0, 1)]
    public float y;
    [Range(0, 1)]
    public float width = .5f;
    [Range(0, 1)]
    public float height = .5f;
    public string text = "Text";
    [Range(0, 1)]
    public float alpha = 1;
    public Texture2D image;
    /// <summary>
    /// Name of a method on the drawing component, called through Invoke on click; an empty string
    /// means no call.
    /// </summary>
    public string method;
}

[System.Serializable]
public class MyDictionaryPair
{
    public string key;
    public List<string> values;
}

[System.Serializable]
public class MyDictionary
{
    public List<MyDictionaryPair> pairs;
}

[System.Serializable]
public class MyLabel
{
    public string name = "Name";
    [Range(0, 1)]
    public float x;
    [Range(0, 1)]
    public float y;
    [Range(0, 1)]
    public float width = .5f;
    [Range(0, 1)]
    public float height = .5f;
    public string text = "Text";
    [Range(0, 1)]
    public float alpha = 1;
    public Texture2D image;
    [Range(0,40)]
    public int fontSize;
    [Range(0, 1)]
    public float paddingx;
    [Range(0, 1)]
    public float paddingy;
    public Color textcolor;
}



public class UIScript : MonoBehaviour
{

    public List<MyButton> buttons = new List<MyButton>();
    public List<MyLabel> labels = new List<MyLabel>();
    public List<MyText> textfields = new List<MyText>();
    public List<MyDictionary> mydictionary = new List<MyDictionary>();

    private Game game;

    void Start()
    {
        // OnGUI reads the skin and reference size through this field, so Game must have woken
        // before this Start runs.
        game = Game.instance;
    }

    void OnGUI()
    {
        GUI.skin = game.customSkin;

        float originalWidth = game.originalWidth;
        float originalHeight = game.originalHeight;

        // calculate how much we need to scale
        Vector2 ratio = new Vector2(Screen.width / originalWidth, Screen.height / originalHeight);
        Matrix4x4 matrix = Matrix4x4.identity;
        // For example, at 1920x1080 against 1366x768 both ratios are about 1.406, so a button at x
        // 0.5 sits at 683 reference pixels and draws near 960 on screen.
        matrix.SetTRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(ratio.x, ratio.y, 1));
        GUI.matrix = matrix;

        foreach(MyButton button in buttons)
        {
            Utils.setGUIAlpha(button.alpha);
            float x = button.x * originalWidth;
            float y = button.y * originalHeight;
            float width = button.width * originalWidth;
            float height = button.height * originalHeight;
            // Skin styles are shared, so each button sets its normal, hover and active backgrounds
            // before drawing; otherwise it would keep the previous button's image.
            game.customSkin.GetStyle("button").normal.background = button.image;
            game.customSkin.GetStyle("button").hover.background = button.image;
            game.customSkin.GetStyle("button").active.background = button.image;
            if (GUI.Button(new Rect(x, y, width, height), new GUIContent(button.text)) && button.method != string.Empty)
            {
                // Invoke finds the method by name on this component, so the name must match a
                // method here or in a subclass.
                Invoke(button.method, 0);
            }
            // Alpha goes back to 1 after each element, so the next element and later GUI start
            // opaque.
            Utils.setGUIAlpha(1);
        }

        foreach(MyText field in textfields)
        {
            Utils.setGUIAlpha(field.alpha);
            float x = field.x * originalWidth;
            float y = field.y * originalHeight;
            float width = field.width * originalWidth;
            float height = field.height * originalHeight;
            // GUI.TextField returns the edited string, and storing it back keeps the typed text
            // across frames.
            field.text = GUI.TextField(new Rect(x, y, width, height), field.text);
            Utils.setGUIAlpha(1);
        }

        foreach (MyLabel label in labels)
        {
            float x = label.x * originalWidth;
            float y = label.y * originalHeight;
            float width = label.width * originalWidth;
            float height = label.height * originalHeight;
            Utils.setGUIAlpha(label.alpha);
            game.customSkin.GetStyle("label").normal.background = label.image;
            // Font size, text colour and padding are also set per label on the shared style, so
            // every label must set its own.
            game.customSkin.GetStyle("label").fontSize = label.fontSize;
            game.customSkin.GetStyle("label").normal.textColor = label.textcolor;
            // Padding fractions become reference pixels, applied to the left and top only.
            game.customSkin.GetStyle("label").padding = new RectOffset((int)(label.paddingx * originalWidth), 0, (int)(label.paddingy * originalHeight), 0);
            // The group clips the label to its rectangle, and the label draws at the group's
            // origin.
            GUI.BeginGroup(new Rect(x, y, width, height));
            GUI.Label(new Rect(0, 0, width, height), label.text);
            GUI.EndGroup();


            Utils.setGUIAlpha(1);
        }

        // Resets the matrix so that later OnGUI drawing is not scaled.
        GUI.matrix = Matrix4x4.identity;
    }


}

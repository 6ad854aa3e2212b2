// The host's part: starts the game as the engine would and plays typed input, one command a line
// (see README.md), printing what the screen shows.
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    static TextWriter output;

    public static void Main() => Run(System.Console.In, System.Console.Out, System.Console.Error);

    public static void Run(TextReader input, TextWriter output, TextWriter error)
    {
        Start(output, error);
        // Stops at the end of input or once the game quits, and the last screen is printed either
        // way.
        for (string line; !Host.Quit && (line = input.ReadLine()) != null;) Do(line);
        Show();
    }

    // Registers the levels in order and loads level 0.
    public static void Start(TextWriter output, TextWriter error)
    {
        Program.output = output;
        Host.Start(output, error, ("Opening", Scenes.BuildOpening), ("Main", Scenes.BuildMain), ("Second", Scenes.BuildSecond));
    }

    public static void Do(string line)
    {
        // Words are split on single spaces, so a doubled space leaves an empty word, and Number
        // then throws on it.
        string[] word = line.Trim().Split(' ');
        float Number(int i) => float.Parse(word[i], CultureInfo.InvariantCulture);
        switch (word[0])
        {
            case "":
            // Blank lines and lines starting with # are skipped without running a frame.
            case var comment when comment.StartsWith("#"):
                break;
            case "wait":
                Frames(Number(1));
                break;
            case "press":
                KeyCode[] key = { System.Enum.Parse<KeyCode>(word[1]) };
                // The first frame has the key both down and held. An optional seconds word keeps
                // it held only, so "press LeftArrow 0.5" gives 1 + 30 frames.
                Host.Frame(down: key, held: key);
                if (word.Length > 2) Frames(Number(2), key);
                break;
            case "click":
                Host.Frame(click: new Vector2(Number(1), Number(2)));
                break;
            case "type":
                // Keeps everything after "type ", inner spaces included, and hands it to the GUI
                // for a single frame.
                Host.Frame(typed: line.Trim().Substring(5));
                break;
            case "touch":
                Frames(Number(3), touches: new[] { new Touch { phase = TouchPhase.Stationary, position = new Vector2(Number(1), Number(2)) } });
                break;
            case "scroll":
                Host.Frame(wheel: Number(1));
                break;
            case "button":
                Scenes.Click(word[1]);
                Host.Frame();
                break;
            case "show":
                Show();
                break;
            default:
                output.WriteLine("unknown command: " + line);
                break;
        }
    }

    static void Frames(float seconds, KeyCode[] held = null, Touch[] touches = null)
    {
        // Seconds are rounded to whole frames at 60 a second, so 0.05 gives 3 frames. Quitting
        // stops the loop early.
        for (int i = 0; i < (int)System.Math.Round(seconds * 60) && !Host.Quit; i++) Host.Frame(held: held, touches: touches);
    }

    public static void Show()
    {
        output.WriteLine($"time {Time.time:F2} level {Host.Level}");
        foreach ((string kind, string text, Rect rect) in Host.Drawn) output.WriteLine($"{kind} \"{Escape(text)}\" {rect}");
        foreach (Text t in Object.FindObjectsOfType<Text>())
            if (t.GetComponentInParent<CanvasGroup>() is not { alpha: 0 }) output.WriteLine($"text {t.gameObject.name} \"{Escape(t.text)}\"");
        output.WriteLine("sounds " + string.Join(" ", Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.gameObject.name)));
        GameObject player = GameObject.Find("Player");
        if (player != null) output.WriteLine("player " + player.transform.position);
        output.WriteLine($"trees {Object.FindObjectsOfType<TreeScript>().Length} pillows {Object.FindObjectsOfType<GameObject>().Count(g => g.tag == "Capsule")}");
    }

    /// <summary>
    /// A null text stays null.
    /// </summary>
    static string Escape(string text) => text?.Replace("\n", "\\n");
}

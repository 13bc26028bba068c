/*
 * Drives the game from text: Main calls Start once, then reads standard input line by line until
 * it ends, printing each non-empty reply that Command returns. Command splits a line on spaces and
 * branches on its first word; the input commands set simulated keys or touches and advance the
 * engine in steps of Frame, "look" builds a text report, and any other word goes to
 * Scenes.Command. Look lists every active window with the visible widgets beneath it, then appends
 * the scene's own report. Find and Menu are public because the scene code also uses them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the part of the Unity player: registers the scenes and prefabs, loads scene 0, then runs
/// frames and turns typed commands into clicks, touches and reports.
/// </summary>
public static class Host
{
    /// <summary>
    /// Frame length passed to every Step and Run call here, so each simulated frame lasts 1/30 s.
    /// </summary>
    public const float Frame = 1f / 30f;

    static void Main(string[] args)
    {
        // Scene 0 and its prefabs must exist before the first command, because commands click
        // objects that only exist in a loaded scene.
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Commands that only act return an empty string, and no line is printed for them.
            string output = Command(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
    }

    /// <summary>
    /// A new game: the engine wiped, the scenes and prefabs registered, scene 0 loaded.
    /// </summary>
    public static void Start()
    {
        // The engine is wiped first, so calling Start again gives a new game with no objects left
        // over from the last one.
        Engine.Reset();
        Engine.RegisterScene(2, Scenes.BuildLoading);
        Scenes.Register();
        Menu();
    }

    public static string Command(string line)
    {
        // RemoveEmptyEntries treats runs of spaces as one separator; a blank line yields no words
        // and returns an empty reply.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        switch (words[0])
        {
            case "click":
                // The object name is every word after "click", joined again with single spaces, so
                // names such as "Main Camera" can be clicked.
                GameObject go = Find(string.Join(" ", words, 1, words.Length - 1));
                if (go == null)
                {
                    return "no active object " + words[1];
                }
                // One frame is stepped after the click so its handlers run before the reply; a
                // false result from UICamera.Click is reported with the object's name.
                bool reached = UICamera.Click(go);
                Engine.Step(Frame);
                return reached ? "" : "no camera reaches " + go.name;
            case "tap":
                // A zero delta makes Touch skip its move frames, so a tap is only a press and a
                // release.
                Touch(Vector2.zero);
                return "";
            case "swipe":
                Dictionary<string, Vector2> dirs = new Dictionary<string, Vector2>
                {
                    { "left", new Vector2(-100, 0) }, { "right", new Vector2(100, 0) },
                    { "up", new Vector2(0, 100) }, { "down", new Vector2(0, -100) },
                };
                Touch(dirs[words[1]]);
                return "";
            case "drag":
                // "drag N" moves the finger N pixels vertically; invariant parsing reads "1.5" the
                // same way in every locale.
                Touch(new Vector2(0, float.Parse(words[1], CultureInfo.InvariantCulture)));
                return "";
            case "wait":
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture), Frame);
                return "";
            case "back":
                // Escape is held for exactly one frame and then released, so scripts that poll it
                // see a single press.
                Input.SetKey(KeyCode.Escape, true);
                Engine.Step(Frame);
                Input.SetKey(KeyCode.Escape, false);
                return "";
            case "look":
                return Look();
            default:
                // Scenes.Command returns null for words it does not handle, and that null becomes
                // the unknown-command reply.
                return Scenes.Command(words) ?? "unknown command " + words[0];
        }
    }

    /// <summary>
    /// Back to the menu scene; the level map sets its levels up a frame after it starts.
    /// </summary>
    public static void Menu()
    {
        Application.LoadLevel(0);
        // Two frames are run so the level map's setup, which happens a frame after it starts, has
        // finished before the next look.
        Engine.Run(2 * Frame, Frame);
    }

    /// <summary>
    /// A finger put down at the screen's centre, moved by delta over a few frames, and lifted.
    /// </summary>
    static void Touch(Vector2 delta)
    {
        Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Input.SetTouches(new UnityEngine.Touch { position = start, phase = TouchPhase.Began });
        Engine.Step(Frame);
        const int steps = 4;
        // Four moves, each of delta/4; "swipe left" puts the finger 25, 50, 75 and then 100 pixels
        // left of centre. The loop is skipped when delta is zero.
        for (int i = 1; i <= steps && delta != Vector2.zero; i++)
        {
            Input.SetTouches(new UnityEngine.Touch { position = start + delta * i / steps, deltaPosition = delta / steps, phase = TouchPhase.Moved });
            Engine.Step(Frame);
        }
        Input.SetTouches(new UnityEngine.Touch { position = start + delta, phase = TouchPhase.Ended });
        Engine.Step(Frame);
        // Touches are cleared and one more frame is run, so no finger is still down when the next
        // command starts.
        Input.SetTouches();
        Engine.Step(Frame);
    }

    public static GameObject Find(string name)
    {
        // Returns the first active match in Engine.Objects order; inactive objects with the same
        // name are skipped.
        foreach (GameObject go in Engine.Objects)
        {
            if (go.name == name && go.activeInHierarchy)
            {
                return go;
            }
        }
        return null;
    }

    /// <summary>
    /// What a person would see: the shown windows with their visible labels and sprites, then the
    /// scene's own report.
    /// </summary>
    public static string Look()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat(CultureInfo.InvariantCulture, "scene {0} time {1:0.0} timeScale {2}\n", Application.loadedLevel, Time.time, Time.timeScale);
        foreach (GameObject go in Engine.Objects)
        {
            WindowBase win = go.GetComponent<WindowBase>();
            // A window is listed only while it is active in the hierarchy.
            if (win != null && go.activeInHierarchy)
            {
                sb.Append("window " + go.name + ":");
                AppendWidgets(sb, go.transform);
                sb.Append("\n");
            }
        }
        string scene = Scenes.Look();
        if (!string.IsNullOrEmpty(scene))
        {
            sb.Append(scene);
        }
        // The trailing newline is trimmed, so Console.WriteLine ends the reply with exactly one.
        return sb.ToString().TrimEnd('\n');
    }

    static void AppendWidgets(StringBuilder sb, Transform t)
    {
        foreach (Transform child in t)
        {
            // An inactive child or a nested window is skipped together with its whole subtree; a
            // nested window that is active gets its own line from Look.
            if (!child.gameObject.activeInHierarchy || child.GetComponent<WindowBase>() != null)
            {
                continue;
            }
            UILabel label = child.GetComponent<UILabel>();
            UISprite sprite = child.GetComponent<UISprite>();
            // A label with text takes precedence, then an enabled sprite, then a bare clickable
            // object shown by name only. Children are visited even when their parent prints
            // nothing.
            if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
            {
                sb.Append(" [" + child.name + " \"" + label.text + "\"]");
            }
            else if (sprite != null && sprite.enabled)
            {
                sb.Append(" [" + child.name + (string.IsNullOrEmpty(sprite.spriteName) ? "" : " " + sprite.spriteName) + "]");
            }
            else if (child.GetComponent<UIEventListener>() != null || child.GetComponent<UIButtonMessage>() != null)
            {
                sb.Append(" [" + child.name + "]");
            }
            AppendWidgets(sb, child);
        }
    }
}

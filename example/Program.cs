/*
 * Drives the game from text input. Main registers the scenes, loads Title and passes each line of
 * standard input to Run until input ends or a quit command arrives, then saves PlayerPrefs. Run
 * echoes each command and turns it into engine frames, simulated input, button or toggle presses,
 * or a dump of the visible UI through Look. Commands that act on the UI call Engine.Frame around
 * the action so its results show up before the next command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's start: registers the scenes, loads "Title" and turns commands read from standard
/// input into frames and input. See README.md for the commands.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Any argument equal to --editor turns Application.isEditor on.
        Application.isEditor = args.Contains("--editor");
        Scenes.Register();
        Engine.LoadScene("Title");
        string line;
        // The loop stops at end of input or when Run returns false; PlayerPrefs are saved in both
        // cases.
        while ((line = Console.ReadLine()) != null && Run(line)) { }
        PlayerPrefs.Save();
    }

    /// <summary>Runs one command; false ends the program.</summary>
    public static bool Run(string line)
    {
        // Empty entries are dropped, so runs of spaces produce no empty words.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped without being echoed.
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        Console.WriteLine("> " + line.Trim());
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "run":
                // Seconds become whole frames by dividing by Engine.Step and rounding; with a step
                // of 0.1, "run 2.5" advances 25 frames.
                for (int i = (int)Math.Round(float.Parse(words[1]) / Engine.Step); i > 0; i--) Engine.Frame();
                break;
            case "click":
                PlanetGrid grid = (PlanetGrid)UnityEngine.Object.FindObjectOfType(typeof(PlanetGrid));
                // The grid's Map turns the hex coordinates into a world point, which ClickAt then
                // projects to the screen and clicks.
                ClickAt(grid.Map[new Gamelogic.Grids.FlatHexPoint(int.Parse(words[1]), int.Parse(words[2]))]);
                break;
            case "clickat":
                ClickAt(new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0));
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Engine.Frame();
                break;
            case "press":
                int n = 1;
                // A trailing number picks the nth match, so "press Upgrade 2" presses the second
                // Upgrade button; with only two words, the number is taken as the label. The else
                // branch resets n to 1 because a failed TryParse sets it to 0.
                if (words.Length > 2 && int.TryParse(words[words.Length - 1], out n)) rest = string.Join(" ", words.Skip(1).Take(words.Length - 2));
                else n = 1;
                // One frame runs before the search and one after the click, so the lookup sees the
                // latest UI and the click's effects are processed.
                Engine.Frame();
                Button button = Find<Button>(rest).Skip(n - 1).FirstOrDefault();
                if (button == null) Console.WriteLine("No button " + rest);
                else if (button.interactable && button.enabled) button.onClick.Invoke();
                Engine.Frame();
                break;
            case "toggle":
                Toggle toggle = Find<Toggle>(rest).FirstOrDefault();
                if (toggle == null) Console.WriteLine("No toggle " + rest);
                else toggle.isOn = !toggle.isOn;
                Engine.Frame();
                break;
            case "look":
                Look();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("Unknown command " + words[0]);
                break;
        }
        return true;
    }

    static void ClickAt(Vector3 world)
    {
        Input.Click(Camera.main.WorldToScreenPoint(world));
        Engine.Frame();
    }

    /// <summary>Active components of type T whose object name, or a child Text, is the label.</summary>
    public static IEnumerable<T> Find<T>(string label) where T : Component
    {
        // GetComponentsInChildren includes the component's own object, and only an enabled Text
        // whose text exactly equals the label counts as a match.
        return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().Where(c => c.name == label
            || c.GetComponentsInChildren<Text>().Any(t => t.enabled && t.text == label));
    }

    /// <summary>Prints every active Text and Image sprite with its object path, in hierarchy order.</summary>
    public static void Look()
    {
        // Each object without a parent starts a depth-first walk with its own name as the path.
        foreach (GameObject root in UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>()
            .Where(t => t.parent == null).Select(t => t.gameObject))
        {
            Look(root.transform, root.name);
        }
    }

    static void Look(Transform t, string path)
    {
        CanvasGroup group = t.GetComponent<CanvasGroup>();
        // Returning here hides the whole subtree of an inactive object or one under a CanvasGroup
        // with alpha 0 or less.
        if (!t.gameObject.activeInHierarchy || (group != null && group.alpha <= 0)) return;
        foreach (Graphic g in t.GetComponents<Graphic>().Where(g => g.enabled))
        {
            string tint = g.color == Color.white ? "" : " " + g.color;
            // Line breaks print as " / " so each entry stays on one output line.
            if (g is Text text && text.text != "" && text.color.a > 0) Console.WriteLine(path + ": " + text.text.Replace("\n", " / ") + tint);
            if (g is Image image && image.sprite != null && image.fillAmount > 0)
            {
                // Partial fills print as a truncated percentage: a fill of 0.456 prints as "45%
                // filled".
                Console.WriteLine(path + ": [" + image.sprite.name + "]" + (image.fillAmount < 1 ? " " + (int)(image.fillAmount * 100) + "% filled" : "") + tint);
            }
        }
        foreach (Transform child in t) Look(child, path + "/" + child.name);
    }
}

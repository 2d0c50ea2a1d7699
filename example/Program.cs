// The example's start: it does the host's part of the game. It registers the two levels with the
// stand-in engine, loads MainMenu, and runs frames of 1/60 s while it reads the player's commands,
// one a line, from standard input, until the input ends or the game quits.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Game
{
    static readonly string[] buttons = { "Mouse0", "Mouse1", "Mouse2", "Fire1", "Fire2", "Start" };
    /// <summary>
    /// The level name last announced. Frames prints a "loaded" line whenever
    /// Application.loadedLevelName differs from it.
    /// </summary>
    static string level;

    public static void Main()
    {
        // Launch must come first: it fills the level table and builds MainMenu before any command
        // runs.
        Launch();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>Starts the game afresh: the levels are registered and MainMenu is loaded.</summary>
    public static void Launch()
    {
        Engine.Reset();
        // Clearing it makes the first frame announce "loaded MainMenu" even when a game ran before
        // this Launch.
        level = "";
        Scenes.Register();
        // LoadLevel only queues the name, and the scene is built at the end of the next Step, so
        // one frame is run right after.
        Application.LoadLevel("MainMenu");
        Frames(1);
    }

    /// <summary>Carries out one command; blank lines and lines that start with # are skipped.</summary>
    public static void Run(string line)
    {
        // Splitting at the first space only keeps the rest of the line as one argument, spaces
        // included, so "type hello world" types all eleven characters.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        string[] pair = argument.Split(' ');
        // Enum.TryParse also takes a number such as "3" as a KeyCode, so a leading digit is turned
        // away. An empty argument fails TryParse first, so argument[0] is never read on it.
        bool isName = Enum.TryParse(argument, out KeyCode _) && !char.IsDigit(argument[0]) || buttons.Contains(argument);
        GameObject target = words[0] is "hover" or "click" or "inspect" ? GameObject.Find(argument) : null;
        switch (words[0])
        {
            case var comment when comment == "" || comment.StartsWith('#'):
                break;
            // The name stays held across later frames until a matching release. Input.Set records
            // a down or up event only when the held state actually changes.
            case "hold" or "release" when isName:
                Input.Set(argument, words[0] == "hold");
                break;
            // A press spans two frames: the first sees the button go down and the second sees it
            // come up, so scripts waiting for a release react too.
            case "press" when isName:
                Input.Set(argument, true);
                Frames(1);
                Input.Set(argument, false);
                Frames(1);
                break;
            // Out-of-range values are clamped, so "axis Horizontal 2.5" sets 1.
            case "axis" when pair.Length == 2 && (pair[0] == "Horizontal" || pair[0] == "Vertical") && float.TryParse(pair[1], out float value):
                Input.SetAxis(pair[0], Mathf.Clamp(value, -1, 1));
                break;
            // Input clears inputString at the end of every frame, so each character gets a frame
            // of its own.
            case "type":
                foreach (char c in argument)
                {
                    Input.inputString = c.ToString();
                    Frames(1);
                }
                break;
            // Nothing is sent by this command alone. On the next frame Step sends OnMouseExit and
            // OnMouseEnter.
            case "hover" when target:
                Engine.hovered = target;
                break;
            case "click" when target:
                Engine.hovered = target;
                // The press's first frame sends OnMouseEnter before OnMouseDown, because Step
                // handles the change of hover before the mouse button.
                Run("press Mouse0");
                break;
            // Seconds become frames at 60 per second, rounded: "wait 0.5" runs 30 frames and "wait
            // 0.001" runs none. With a changed timeScale, the game time covered differs.
            case "wait" when float.TryParse(argument, out float seconds):
                Frames((int)Math.Round(seconds * 60));
                break;
            case "seed" when int.TryParse(argument, out int seed):
                UnityEngine.Random.seed = seed;
                break;
            case "look":
                Look();
                break;
            case "inspect" when target:
                Inspect(target);
                break;
            // Reached only when the name found no object, since the guarded cases above take every
            // found target.
            case "hover" or "click" or "inspect":
                Console.WriteLine("no active object " + argument);
                break;
            // Also catches known commands whose argument failed its check, such as "press Q" or
            // "seed x".
            default:
                Console.WriteLine("can't read: " + line);
                break;
        }
    }

    static void Frames(int count)
    {
        // Stops early once the game quits, so a long wait ends on the quitting frame.
        for (int i = 0; i < count && !Engine.quit; i++)
        {
            Engine.Step();
            if (Application.loadedLevelName != level) Console.WriteLine("loaded " + (level = Application.loadedLevelName));
            if (Engine.quit) Console.WriteLine("quit");
        }
    }

    static void Look()
    {
        Console.WriteLine("level " + Application.loadedLevelName);
        Console.WriteLine("cameras: " + string.Join(", ", Engine.Objects.Where(o => o.GetComponent<Camera>() is Camera c && c.enabled).Select(o => o.name)));
        foreach (GameObject o in Engine.Objects.Where(o => o.GetComponent<TextMesh>() != null))
            Console.WriteLine($"text {o.name}: {o.GetComponent<TextMesh>().text}");
        // Counts scripts by type name over all live objects; the four menu options, for example,
        // give "PaddleMagnet 4".
        Console.WriteLine("scripts: " + string.Join(", ", Engine.Objects.SelectMany(o => o.GetComponents<MonoBehaviour>())
            .GroupBy(b => b.GetType().Name).Select(g => g.Key + " " + g.Count())));
    }

    static void Inspect(GameObject o)
    {
        // The count shows when several live objects share the name, since the lookup picked just
        // one of them.
        Console.WriteLine($"{o.name}: position {o.transform.position}, rotation {o.transform.rotation}, scale {o.transform.localScale}, active {o.activeInHierarchy}, "
            + $"{Engine.Objects.Count(other => other.name == o.name)} active of that name");
        foreach (Component c in o.GetComponents<Component>().Skip(1))
            Console.WriteLine($"  {c.GetType().Name}: " + string.Join(", ", c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
                .Select(f => f.Name + " " + Show(f.GetValue(c)))));
    }

    /// <summary>
    /// Unity objects that were destroyed test false and print as "none". Strings are matched before
    /// IEnumerable; otherwise they would print as a list of characters.
    /// </summary>
    static string Show(object value) => value switch
    {
        null => "none",
        UnityEngine.Object o => o ? o.name : "none",
        string s => s,
        IEnumerable items => "[" + string.Join(", ", items.Cast<object>().Select(Show)) + "]",
        _ => value.ToString()
    };
}

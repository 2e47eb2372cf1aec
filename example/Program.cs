// The host: stands in for Unity's player. It builds the scenes, steps frames and runs the commands
// typed on stdin, one a line: wait, click, press, move, release, type, show, seed, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Preferences are loaded only when the PLAYERPREFS variable is set and not empty, and Quit
    /// saves back to that same value. The loop ends at end of input (ReadLine returns null) or when
    /// Run returns false for quit; in both cases Quit still runs and Main returns 0.
    /// </summary>
    public static int Main()
    {
        string prefs = Environment.GetEnvironmentVariable("PLAYERPREFS");
        if (!string.IsNullOrEmpty(prefs))
        {
            // Loaded before any scene is built, so code that runs while scene 0 loads can already
            // read these values.
            PlayerPrefs.Load(prefs);
        }
        Scenes.Setup();
        Engine.LoadScene(0);
        string line;
        while ((line = Console.ReadLine()) != null && Run(line))
        {
        }
        Quit(prefs);
        return 0;
    }

    /// <summary>Runs one command and prints what it reports; false for quit.</summary>
    public static bool Run(string line)
    {
        // The split gives at most three words: the command, its first argument and the rest of the
        // line unsplit. For example, "type NameInput Hello World" gives w[2] = "Hello World".
        // Repeated spaces between words are dropped.
        string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            // A blank or all-space line does nothing and keeps the loop going.
            return true;
        }
        switch (w[0])
        {
            case "wait":
                Engine.Run(Number(w[1]));
                break;
            case "click":
                Console.WriteLine(Click(w[1]));
                break;
            case "press":
                Input.Press(Number(w[1]), Number(w[2]));
                break;
            case "move":
                Input.Move(Number(w[1]), Number(w[2]));
                break;
            case "release":
                Input.Release();
                break;
            case "type":
                // Engine.FindAny is used here and in Show, while Click uses GameObject.Find, which
                // only returns active objects.
                InputField field = Engine.FindAny(w[1])?.GetComponent<InputField>();
                if (field == null)
                {
                    Console.WriteLine("no input field " + w[1]);
                }
                else
                {
                    // With no third word the field is set to the empty string, so "type NameInput"
                    // clears it.
                    field.text = w.Length > 2 ? w[2] : string.Empty;
                }
                break;
            case "show":
                Console.WriteLine(Show(w[1]));
                break;
            case "seed":
                // Seeds UnityEngine.Random so that later random choices repeat for the same seed.
                // Unlike Number, this uses int.Parse with the current culture.
                UnityEngine.Random.InitState(int.Parse(w[1]));
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                break;
        }
        return true;
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse with a dot whatever the machine's locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Runs the onClick of the Button on the active object, as a tap on it would.</summary>
    public static string Click(string name)
    {
        GameObject go = GameObject.Find(name);
        Button button = go?.GetComponent<Button>();
        // A missing object and an inactive one give the same message, because GameObject.Find
        // skips inactive objects.
        if (button == null)
        {
            return "click " + name + ": no active button";
        }
        // A disabled component is reported before a non-interactable one. The message says
        // "disabled" when enabled is false, and "not interactable" otherwise.
        if (!button.enabled || !button.interactable)
        {
            return "click " + name + ": button is " + (button.enabled ? "not interactable" : "disabled");
        }
        // The clicked object is the selected object while the listeners run. The finally block
        // clears it even when a listener throws; the exception is only logged, and the line still
        // reports the click.
        EventSystem.current.currentSelectedGameObject = go;
        try
        {
            button.onClick.Invoke();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        finally
        {
            EventSystem.current.currentSelectedGameObject = null;
        }
        return "click " + name;
    }

    /// <summary>One line: the object, active or not, its position and what it shows.</summary>
    public static string Show(string name)
    {
        GameObject go = Engine.FindAny(name);
        if (go == null)
        {
            return name + ": not found";
        }
        var parts = new List<string> { go.name, go.activeInHierarchy ? "active" : "inactive", go.transform.position.ToString() };
        Text text = go.GetComponent<Text>();
        if (text != null)
        {
            parts.Add("text=\"" + text.text + "\"");
        }
        // The ?. turns a missing Image or SpriteRenderer into null, which is then skipped. An
        // object with both adds two sprite= entries.
        foreach (Sprite sprite in new[] { go.GetComponent<Image>()?.sprite, go.GetComponent<SpriteRenderer>()?.sprite })
        {
            if (sprite != null)
            {
                parts.Add("sprite=" + sprite.name);
            }
        }
        Button button = go.GetComponent<Button>();
        if (button != null)
        {
            // For example, an interactable button whose component is disabled reads "interactable
            // disabled".
            parts.Add((button.interactable ? "interactable" : "not interactable") + (button.enabled ? string.Empty : " disabled"));
        }
        Slider slider = go.GetComponent<Slider>();
        if (slider != null)
        {
            // Two decimals in the invariant culture, so 0.5 prints as "value=0.50".
            parts.Add("value=" + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
        }
        InputField input = go.GetComponent<InputField>();
        if (input != null)
        {
            parts.Add("input=\"" + input.text + "\"");
        }
        AudioSource audio = go.GetComponent<AudioSource>();
        if (audio != null)
        {
            parts.Add(audio.isPlaying ? "playing" : "silent");
        }
        return string.Join(" ", parts);
    }

    /// <summary>OnApplicationQuit to every behaviour, then the preferences are saved.</summary>
    public static void Quit(string prefs)
    {
        // Engine.Quit runs first, so values that behaviours store while quitting are included in
        // the save.
        Engine.Quit();
        if (!string.IsNullOrEmpty(prefs))
        {
            PlayerPrefs.Save(prefs);
        }
    }
}

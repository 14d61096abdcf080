/*
 * Tap and key act and then run one frame, while tilt and slide only set state that the next frame
 * reads. Wait runs whole frames for the given seconds, and show prints without advancing time.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the engine's part. Loads the menu, then reads one command a line until the end
/// of input or Application.Quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Game code that formats or parses numbers then gives the same text on any machine locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        bool quit = false;
        // The loop checks this flag before reading, so the command that quits is the last one run.
        Application.quitting += () => quit = true;
        PlayerPrefs.UseFile("playerprefs.txt");
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frame();
        Console.WriteLine("Menu. Commands: tap NAME, tilt X, slide X, key NAME, wait S, show");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // A count of 2 keeps everything after the first word as one argument, so "tap  map1"
            // gives ["tap", "map1"].
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    break;
                case "tap":
                    Say(Scenes.Tap(arg));
                    Engine.Frame();
                    break;
                case "tilt":
                    Input.acceleration = new Vector3(Number(arg), 0, 0);
                    break;
                case "slide":
                    // This is false on the menu, where BuildMenu sets the slider to null.
                    if (Scenes.slider) Scenes.slider.value = Number(arg);
                    else Say("no analog slider here");
                    break;
                case "key":
                    if (!Enum.TryParse(arg, true, out KeyCode key)) Say("no key " + arg);
                    else
                    {
                        Input.Press(key);
                        Engine.Frame();
                    }
                    break;
                case "wait":
                    Engine.Run(Number(arg));
                    break;
                case "show":
                    Console.Write(Scenes.Show());
                    break;
                default:
                    Say("unknown command " + words[0]);
                    break;
            }
        }
    }

    /// <summary>A number, or 0 when the text is none.</summary>
    static float Number(string text)
    {
        // Text that fails to parse also leaves 0.
        float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float number);
        return number;
    }

    static void Say(string message)
    {
        // Tap returns null on success, so a working tap prints nothing.
        if (message != null) Console.WriteLine(message);
    }
}

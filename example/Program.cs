/*
 * Runs the game without a window, driven by standard input: Main sets the invariant culture, calls
 * Boot, then passes each line to Run until input ends or a line reads quit. Game time moves only
 * when a command calls Engine.Frame, one 1/60 s step per call, so wait and drag decide how much
 * time passes. The button and key flags a command sets last one frame, because Engine.Frame clears
 * them at its end. Any exception a command throws becomes a single error line.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: plays Unity's player, which loads scene 0 and runs frames, and takes typed commands.
/// </summary>
public static class Program
{
    static readonly Vector3 centre = new Vector3(960, 540, 0);

    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Boot();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line);
        }
    }

    /// <summary>
    /// Fills the layer table, registers the scene builders, loads the start screen and runs its first
    /// frame.
    /// </summary>
    public static void Boot()
    {
        Engine.Reset();
        Engine.layers["FieldCollider"] = 8;
        Engine.layers["Model"] = 10;
        Engine.scenes[0] = Scenes.StartScreen;
        Engine.scenes[1] = Scenes.Match;
        SceneManager.LoadScene(0);
        // LoadScene only records the index. The first frame builds scene 0 at its end and runs
        // Awake; the second runs each behaviour's Start and then its Update.
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// Runs one typed command; a bad one prints one error line.
    /// </summary>
    public static void Run(string line)
    {
        // Empty words are dropped, so a blank line yields no words, FirstOrDefault gives null and
        // nothing happens.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "click":
                    var button = Find(words[1]).GetComponent<Button>() ?? throw new Exception(words[1] + " is not a button");
                    // A button that is not interactable is skipped, but the frame below still
                    // runs.
                    if (button.interactable)
                    {
                        button.onClick.Invoke();
                    }
                    Engine.Frame();
                    break;
                case "type":
                    var field = Find(words[1]).GetComponent<InputField>() ?? throw new Exception(words[1] + " is not an input field");
                    // Words after the name are rejoined with single spaces, so "type InputName Ann
                    // Lee" sets "Ann Lee". No frame runs.
                    field.text = string.Join(" ", words.Skip(2));
                    field.onEndEdit.Invoke(field.text);
                    break;
                case "drag":
                    var offset = new Vector3(Number(words[1]), Number(words[2]), 0);
                    float seconds = Number(words[3]);
                    // Presses at the centre for one frame, holds the moved pointer for the given
                    // time, then releases on one more frame. For example, "drag 100 0 0.5" runs 1
                    // + 30 + 1 frames, with the pointer at (1060, 540) after the first.
                    Input.mousePosition = centre;
                    Input.buttonDown = true;
                    Engine.Frame();
                    Input.mousePosition = centre + offset;
                    Wait(seconds);
                    Input.buttonUp = true;
                    Engine.Frame();
                    break;
                case "key":
                    Input.keyDown = Enum.Parse<KeyCode>(words[1], true);
                    Engine.Frame();
                    break;
                case "wait":
                    Wait(Number(words[1]));
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("error: unknown command " + words[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
        }
    }

    static GameObject Find(string name) => GameObject.Find(name) ?? throw new Exception("no active object named " + name);

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void Wait(float seconds)
    {
        // Rounds to whole frames: 1.5 s gives 90 frames, and 0.005 s gives 0.3, which runs none.
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.Frame();
        }
    }

    static void Show()
    {
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Vector3 p = text.transform.position;
            Console.WriteLine($"{text.name} ({p.x:0}, {p.y:0}): {text.text}");
        }
        foreach (var field in UnityEngine.Object.FindObjectsOfType<InputField>())
        {
            Vector3 p = field.transform.position;
            Console.WriteLine($"{field.name} ({p.x:0}, {p.y:0}): {field.text}");
        }
        foreach (var go in GameObject.FindGameObjectsWithTag("Player"))
        {
            Vector3 p = go.transform.position;
            // Tagged objects without a BasePlayer print only position and scale.
            var player = go.GetComponent<BasePlayer>();
            Console.WriteLine($"{go.name} at ({p.x:0.0}, {p.y:0.0}, {p.z:0.0}) scale {go.transform.localScale.x:0.00}"
                + (player == null ? "" : $" score {player.score} {player.playerState}"));
        }
    }
}

// The start: a console program that does the engine host's part. It builds each scene from the
// game's real classes (Scenes.cs), runs the frame loop and feeds it the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    /// <summary>Pointer-enter handlers of UI objects, as the engine's event triggers hold them.</summary>
    internal static readonly Dictionary<GameObject, Action> hovers = new Dictionary<GameObject, Action>();

    public static void Main(string[] args)
    {
        Run(args.Length > 0 ? int.Parse(args[0]) : 0, Console.In);
    }

    public static void Run(int buildIndex, TextReader input)
    {
        Engine.Reset();
        hovers.Clear();
        Scenes.Register();
        SceneManager.LoadScene(buildIndex);
        Engine.Frame();
        Engine.Frame();
        string line;
        while (!Application.quitting && (line = input.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (line.Trim() == "quit") break;
            try
            {
                Execute(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("error: " + e.Message);
            }
            catch (Exception e)
            {
                // A script's exception in a UI handler is logged, as the engine does.
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Execute(string[] words)
    {
        if (words.Length == 0) return;
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "wait":
                for (int frames = (int)Math.Round(Number(words[1]) * 60); frames > 0 && !Application.quitting; frames--) Engine.Frame();
                return;
            case "move":
                Point(words);
                break;
            case "click":
            case "rclick":
                Point(words);
                int button = words[0] == "click" ? 0 : 1;
                Input.SetMouseButton(button, true);
                Engine.Frame();
                Input.SetMouseButton(button, false);
                break;
            case "down":
                Point(words);
                Input.SetMouseButton(0, true);
                break;
            case "up":
                Input.SetMouseButton(0, false);
                break;
            case "key":
                Input.SetKey(Key(words[1]), true);
                Engine.Frame();
                Input.SetKey(Key(words[1]), false);
                break;
            case "hold":
                Input.SetKey(Key(words[1]), true);
                break;
            case "release":
                Input.SetKey(Key(words[1]), false);
                break;
            case "press":
                // A button whose image is hidden has nothing to be clicked on.
                var b = Named<Button>(rest);
                var image = b.GetComponent<Image>();
                if (b.interactable && (image == null || image.enabled)) b.onClick.Invoke();
                break;
            case "toggle":
                var t = Named<Toggle>(rest);
                t.isOn = !t.isOn;
                break;
            case "slide":
                Named<Slider>(string.Join(" ", words.Skip(1).SkipLast(1))).value = Number(words.Last());
                break;
            case "hover":
                var g = Named<Transform>(rest).gameObject;
                if (hovers.TryGetValue(g, out var hover)) hover();
                break;
            case "look":
                Look();
                return;
            default:
                Console.WriteLine("error: unknown command " + words[0]);
                return;
        }
        Engine.Frame();
    }

    static KeyCode Key(string name) => Enum.Parse<KeyCode>(name);

    static void Point(string[] words)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(Number(words[1]), Number(words[2])));
    }

    /// <summary>The active object of that name, on no hidden canvas.</summary>
    static T Named<T>(string name) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.name == name && Shown(c.transform))
        ?? throw new ArgumentException("no active " + typeof(T).Name + " named " + name);

    static bool Shown(Transform t) => t == null || (!(t.GetComponent<Canvas>() is Canvas c && !c.enabled) && Shown(t.parent));

    static void Look()
    {
        Console.WriteLine(FormattableString.Invariant(
            $"scene {SceneManager.GetActiveScene().buildIndex} time {Time.time:0.00} timeScale {Time.timeScale:0.##}"));
        foreach (var g in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
        {
            var values = new List<string>();
            if (g.GetComponent<Defender>()) values.Add("defender");
            if (g.GetComponent<Attacker>()) values.Add("attacker");
            if (g.GetComponent<HealthScript>() is HealthScript health) values.Add("health " + health.GetHealth());
            if (g.GetComponent<TMP_Text>() is TMP_Text text) values.Add((text.enabled ? "" : "hidden ") + "text \"" + text.text + "\"");
            if (g.GetComponent<TextMesh>() is TextMesh mesh) values.Add("text \"" + mesh.text + "\"");
            if (g.GetComponent<Slider>() is Slider slider) values.Add(FormattableString.Invariant($"slider {slider.value:0.00}"));
            if (g.GetComponent<Canvas>() is Canvas canvas) values.Add("canvas " + (canvas.enabled ? "on" : "off"));
            if (values.Count > 0)
                Console.WriteLine(FormattableString.Invariant($"  {g.name} ({g.transform.position.x:0.00}, {g.transform.position.y:0.00}): ") + string.Join(", ", values));
        }
    }
}

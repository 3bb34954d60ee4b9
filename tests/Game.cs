// Runs the player on typed commands, as a user would, and gives back what it printed. The engine
// is one static world, so the tests run one at a time and each run starts it anew.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    public static string Play(int buildIndex, string commands)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            Player.Run(buildIndex, new StringReader(commands));
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    public static GameObject Named(string name) =>
        All<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);

    public static string Text(string name) => Named(name).GetComponent<TMPro.TMP_Text>().text;

    /// <summary>Clicks through the intro dialogue of a plain level once its fade is over.</summary>
    public const string Intro = "wait 1.5\nclick 4 2\nclick 4 2\nclick 4 2\n";
}

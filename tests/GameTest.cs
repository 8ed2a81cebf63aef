// Each test plays the game through the example's own command interpreter, with a fresh PlayerPrefs file.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests run one at a time, as the assembly attribute above sets, because each one swaps
/// process-wide state: the PLAYERPREFS variable and Console.Out.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A fresh file per test, named by a new GUID, so no test sees values saved by another.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    Commands game;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
        Engine.Reset();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    // Opens the main menu on the first call, then plays each line.
    protected void Run(params string[] lines)
    {
        // The game is built lazily so a test can seed PlayerPrefs before its first Run, and the
        // menu then reads the seeded values.
        game ??= new Commands(output);
        foreach (var line in lines) game.Run(line);
    }

    protected string Output => output.ToString();
    protected static int Scene => SceneManager.GetActiveScene().buildIndex;
    protected static GameObject Ball => GameObject.FindGameObjectWithTag("Player");
    protected static GameObject Find(string name) => Commands.Objects().FirstOrDefault(g => g.name == name);
    protected static int Count(string name) => Commands.Objects().Count(g => g.name == name);
    protected static string Text(string name) => Find(name).GetComponent<Text>().text;
}

using System;
using System.IO;
using System.Linq;
using Gamelogic.Grids;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the example host does: scenes registered, "Title" loaded, commands run. Each
/// test gets a fresh engine and its own PlayerPrefs file; Log collects what the game printed.
/// </summary>
public abstract class Play : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string prefs = Path.GetTempFileName();

    protected Play()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        PlayerPrefs.Reload();
        UnityEngine.Random.seed = 1;
        Engine.Reset();
        Console.SetOut(log);
        Scenes.Register();
        Engine.LoadScene("Title");
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    protected string Log { get { return log.ToString(); } }

    protected void Do(params string[] commands)
    {
        foreach (string c in commands) Program.Run(c);
    }

    /// <summary>Begins a mission from the title and switches help off, as a player would.</summary>
    protected void Begin(string mission = "First Contact")
    {
        if (mission != "First Contact")
        {
            PlayerPrefs.SetInt("m2_unlocked", 1);
            Engine.LoadScene("Title");
        }
        Do("run 0.1", "press " + mission, "press Begin", "run 2", "toggle Help", "press Dismiss", "run 1.2");
    }

    /// <summary>Plays frames until the condition holds, for at most the given real seconds.</summary>
    protected static void Until(Func<bool> condition, float seconds = 30)
    {
        for (int frame = 0; !condition(); frame++)
        {
            Assert.True(frame < seconds / Engine.Step, "timed out");
            Engine.Frame();
        }
    }

    /// <summary>Chooses a structure, clicks the cell and plays until the build is done.</summary>
    protected void Build(string structure, int x, int y)
    {
        Do("press " + structure, "click " + x + " " + y);
        Until(() => !Cell(x, y).IsBuilding);
        Engine.Frame();
    }

    /// <summary>Places an enemy of the mission's waves at a point.</summary>
    protected static GameObject Spawn(string enemy, float x, float y)
    {
        GameObject prefab = EnemyManager.Instance.waves.Select(w => w.enemy).First(e => e.name == enemy);
        return (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), prefab.transform.rotation);
    }

    protected static HexTileCell Cell(int x, int y)
    {
        return (HexTileCell)Planet.Instance.planetGrid.Grid[new FlatHexPoint(x, y)];
    }

    protected static T[] All<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    protected static T One<T>() where T : Component
    {
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }

    protected static string Text(string name)
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(Text)).Cast<Text>().Last(t => t.name == name).text;
    }
}

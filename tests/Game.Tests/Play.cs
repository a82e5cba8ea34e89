using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the host as a player would: its start, its typed commands, and what they print.</summary>
public static class Play
{
    public static string Run(params string[] lines)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (var line in lines) Commands.Run(line);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static void Start(int seed = 1)
    {
        var console = Console.Out;
        Console.SetOut(TextWriter.Null);
        Program.Start(seed);
        Console.SetOut(console);
    }

    /// <summary>From the start menu into the game, then the first stage of that kind (seed 1 opens with a battle, 3 with a resource stage).</summary>
    public static string Enter(string stage, int seed = 1)
    {
        Start(seed);
        return Run("click Start", "wait 4", "click " + stage, "wait 0.1");
    }

    public static List<T> All<T>() => Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();
    public static T One<T>() => Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);
    public static IEnumerable<GameObject> Children(Transform t) => Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject);
    public static GameObject Named(string name) => Engine.Objects.First(o => o.name == name);
    public static Player ThePlayer => GameObject.FindGameObjectWithTag("Player")?.GetComponent<Player>();
    public static float Health(DestructibleObject o) => (float)Build.Get(o, "Health");
    public static AudioSource Music => (AudioSource)Build.Get(SoundManager.instance, "musicSource");
    public static AudioSource Effects => (AudioSource)Build.Get(SoundManager.instance, "effectSource");
    public static int Count(string output, string line) => output.Split('\n').Count(l => l.Trim() == line);

    /// <summary>Clicks the first open stage of the map, by its label and number among its namesakes.</summary>
    public static string OpenStage()
    {
        var buttons = All<LevelButton>();
        var open = buttons.First(b => b.GetComponent<Button>().interactable);
        var n = buttons.Where(b => b.Title.text == open.Title.text).ToList().IndexOf(open) + 1;
        return Run($"click {open.Title.text} {n}", "wait 0.1");
    }

    /// <summary>Stands the player on the exit (or on any object with the tag) and runs a frame.</summary>
    public static string Touch(string tag)
    {
        var target = GameObject.FindGameObjectWithTag(tag).transform.position;
        ThePlayer.transform.position = tag == "Steps" ? target + new Vector3(-1.5f, 0, 1.5f) : target;
        return Run("wait 0.05");
    }

    /// <summary>
    /// Puts the player at (1000, 0, 1000), away from the floor's walls, and an enemy (a floor's own, or a
    /// new one from a prefab through DougeonVisualizer) that far north of it.
    /// </summary>
    public static GameObject Arena(GameObject enemy, float north = 6)
    {
        ThePlayer.transform.position = new Vector3(1000, 0, 1000);
        var place = new Vector3(1000, 0, 1000 + north);
        if (Engine.Objects.Contains(enemy)) enemy.transform.position = place;
        else
        {
            DougeonVisualizer.instance.GenerateCharacter(place - new Vector3(-1.5f, 0, 1.5f), enemy);
            enemy = All<EnemyAI>().Last().gameObject;
        }
        return enemy;
    }

    /// <summary>Aims at a point and holds the trigger.</summary>
    public static string Shoot(Vector3 at, float seconds) =>
        Run(FormattableString.Invariant($"aim {at.x} {at.z}"), FormattableString.Invariant($"hold Mouse0 {seconds}"));
}

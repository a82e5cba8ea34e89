// The typed commands that stand in for a player's hands and eyes: wait, hold, press, aim, scroll,
// click, slide, type, pick, load, show, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    /// <summary>Runs one command line; false once the run should end.</summary>
    public static bool Run(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        var rest = words.Skip(1).ToArray();
        try
        {
            switch (words[0])
            {
                case "wait": Frames(Number(rest[0])); break;
                case "hold":
                    foreach (var key in rest[0].Split('+')) Input.Hold(Enum.Parse<KeyCode>(key, true));
                    Frames(Number(rest[1]));
                    Input.Release();
                    break;
                case "press":
                    Input.Hold(Enum.Parse<KeyCode>(rest[0], true));
                    Frames(0);
                    Input.Release();
                    break;
                case "aim":
                    var target = new Vector3(Number(rest[0]), 0, Number(rest[1]));
                    Input.mousePosition = Camera.main != null ? Camera.main.WorldToScreenPoint(target) : target;
                    break;
                case "scroll":
                    Input.Scroll(Number(rest[0]));
                    Frames(0);
                    break;
                case "click": Click(rest); break;
                case "slide":
                    var slider = Find<Slider>(Name(rest, 1));
                    slider.value = Number(rest.Last());
                    Console.WriteLine($"{slider.name} = {slider.value.ToString(Invariant)}");
                    break;
                case "type":
                    var field = Find<TMP_InputField>(rest[0]);
                    foreach (var ch in string.Join(" ", rest.Skip(1))) field.Append(ch);
                    Console.WriteLine($"{field.name}: {field.text}");
                    break;
                case "pick":
                    var dropdown = Find<TMP_Dropdown>(Name(rest, 1));
                    dropdown.value = (int)Number(rest.Last());
                    Console.WriteLine($"{dropdown.name} = {dropdown.value}");
                    break;
                case "load": Engine.Load((int)Number(rest[0])); break;
                case "show": Show(); break;
                case "quit": return false;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is InvalidOperationException)
        {
            Console.WriteLine($"can't run \"{line.Trim()}\": {e.Message}");
        }
        if (Engine.Quitting) Console.WriteLine("quit");
        return !Engine.Quitting;
    }

    static float Number(string word) => float.Parse(word, Invariant);

    /// <summary>The words of a name, less the last ones that hold values.</summary>
    static string Name(string[] words, int values) => string.Join(" ", words.Take(words.Length - values));

    /// <summary>Runs the frames of so many seconds, at least one.</summary>
    static void Frames(float seconds)
    {
        int count = Math.Max(1, (int)Math.Round(seconds * 60));
        for (int i = 0; i < count && !Engine.Quitting; i++) Engine.Frame();
    }

    static IEnumerable<T> Live<T>() =>
        Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null);

    static T Find<T>(string name) where T : Component =>
        Live<T>().FirstOrDefault(c => c.name == name) ?? throw new ArgumentException("no " + typeof(T).Name + " " + name);

    static string Label(Button button) => button.gameObject.GetComponentInChildren<TMP_Text>()?.text;

    static void Click(string[] words)
    {
        bool numbered = words.Length > 1 && int.TryParse(words.Last(), out _);
        int n = numbered ? int.Parse(words.Last()) : 1;
        var name = Name(words, numbered ? 1 : 0);
        var button = Live<Button>().Where(b => b.name == name || Label(b) == name).Skip(n - 1).FirstOrDefault();
        if (button == null) Console.WriteLine("no button " + name);
        else if (!button.Click()) Console.WriteLine(name + " can't be clicked");
        else
        {
            Console.WriteLine("clicked " + name);
            // The click came in this frame's input: what it destroyed is gone before the next frame.
            Engine.EndOfFrame();
            Frames(0);
        }
    }

    static void Show()
    {
        Console.WriteLine("scene " + Engine.Scene + (Time.timeScale == 0 ? " (paused)" : ""));
        foreach (var text in Live<TMP_Text>().Where(t => t.text != "" && (t.transform.parent == null || t.transform.parent.GetComponent<Button>() == null)))
            Console.WriteLine($"text {text.name}: {text.text.Replace("\n", " | ")}");
        var buttons = Live<Button>().Select(b => Label(b) + (b.interactable ? "" : " (locked)"));
        Console.WriteLine("buttons: " + string.Join(", ", buttons));
        foreach (var slider in Live<Slider>())
            Console.WriteLine($"slider {slider.name}: {slider.value.ToString(Invariant)} / {slider.maxValue.ToString(Invariant)}");
        foreach (var field in Live<TMP_InputField>()) Console.WriteLine($"field {field.name}: {field.text}");
        foreach (var dropdown in Live<TMP_Dropdown>()) Console.WriteLine($"dropdown {dropdown.name}: {dropdown.value}");
        foreach (var fade in Live<Image>().Where(i => i.name == "FadePanel")) Console.WriteLine("fade " + fade.color);
        var sound = SoundManager.instance;
        if (sound != null)
        {
            var music = (AudioSource)Build.Get(sound, "musicSource");
            var effects = (AudioSource)Build.Get(sound, "effectSource");
            Console.WriteLine($"volume master {AudioListener.volume.ToString(Invariant)}, music {music.volume.ToString(Invariant)}"
                + $" ({music.clip?.name ?? "none"}{(music.isPlaying ? ", playing" : ", stopped")}), effects {effects.volume.ToString(Invariant)}");
        }
        if (Engine.Scene == 1) ShowFloor();
    }

    static string Place(Vector3 p) => $"({p.x.ToString("0.#", Invariant)}, {p.z.ToString("0.#", Invariant)})";

    static void ShowFloor()
    {
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
            Console.WriteLine($"player {Place(player.transform.position)} health {Build.Get(player.GetComponent<Player>(), "Health")}, bar {UserInterface.instance.HealthFill.color}");
        foreach (var enemy in Live<Enemy>())
            Console.WriteLine($"{(enemy.GetComponent<EnemyAI>().isBoss ? "boss" : "enemy")} {enemy.name.Replace("(Clone)", "")} {Place(enemy.transform.position)} health {Build.Get(enemy, "Health")}");
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy && (o.tag == "Steps" || o.tag == "NPC")))
            Console.WriteLine($"{(o.tag == "NPC" ? "trader" : "exit")} {Place(o.tag == "NPC" ? o.transform.position : o.transform.position + new Vector3(-1.5f, 0, 1.5f))}");
        foreach (var spoil in Live<Spoil>()) Console.WriteLine($"spoil {Place(spoil.transform.position)}");
        // Floors, walls and the exit stand at a tile's corner; characters and obstacles at its middle.
        var cells = new Dictionary<(int, int), char>();
        void Mark(Vector3 p, char c, bool middle)
        {
            var key = middle ? ((int)Math.Round((p.x + 1.5f) / 3), (int)Math.Round((p.z - 1.5f) / 3)) : ((int)Math.Round(p.x / 3), (int)Math.Round(p.z / 3));
            if (!cells.TryGetValue(key, out var old) || "PBXN+Eo#.".IndexOf(c) < "PBXN+Eo#.".IndexOf(old)) cells[key] = c;
        }
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            if (o.name == "Floor(Clone)") Mark(o.transform.position, '.', false);
            else if (o.name == "Wall(Clone)") Mark(o.transform.position, '#', false);
            else if (o.tag == "Steps") Mark(o.transform.position, 'E', false);
            else if (o.name == "Obstacle(Clone)") Mark(o.transform.position, 'o', true);
            else if (o.tag == "Player") Mark(o.transform.position, 'P', true);
            else if (o.GetComponent<EnemyAI>() is EnemyAI ai) Mark(o.transform.position, ai.isBoss ? 'B' : 'X', true);
            else if (o.tag == "NPC") Mark(o.transform.position, 'N', true);
            else if (o.GetComponent<Spoil>() != null) Mark(o.transform.position, '+', true);
        }
        if (cells.Count == 0) return;
        var xs = cells.Keys.Select(k => k.Item1).ToList();
        var zs = cells.Keys.Select(k => k.Item2).ToList();
        Console.WriteLine($"floor, x {xs.Min() * 3} to {xs.Max() * 3} left to right, z {zs.Max() * 3} to {zs.Min() * 3} top to bottom:");
        for (int z = zs.Max(); z >= zs.Min(); z--)
            Console.WriteLine(new string(Enumerable.Range(xs.Min(), xs.Max() - xs.Min() + 1).Select(x => cells.TryGetValue((x, z), out var c) ? c : ' ').ToArray()));
    }
}

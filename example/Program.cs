// The start: plays the game from keys read on standard input, one step a line: key names (up, down,
// space, return, escape) pressed together, or "wait SECONDS". After each step it prints what changed
// on screen, the sounds played and the Debug.Log lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    static Dictionary<string, string> shown = new Dictionary<string, string>();
    static List<string> live = new List<string>();

    public static void Main()
    {
        Scenes.Open();
        Report("start", false);
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Report(line, words[0] == "wait"
                ? Scenes.Play(float.Parse(words[1], CultureInfo.InvariantCulture))
                : Scenes.Play(Scenes.keyStep, words));
        }
        if (Engine.quit) Console.WriteLine("(the game quit)");
    }

    static void Report(string step, bool shook)
    {
        Console.WriteLine($"> {step}   (t {Engine.time:0.000} s)");
        var screen = Screen();
        foreach (var item in screen.Where(item => !shown.TryGetValue(item.Key, out string was) || was != item.Value))
            Console.WriteLine($"  {item.Key}: {item.Value}");
        foreach (string gone in shown.Keys.Except(screen.Keys))
            Console.WriteLine($"  {gone}: (gone)");
        var now = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject.name).ToList();
        if (shown.GetValueOrDefault("scene") == screen["scene"])
        {
            List("came", now, live);
            List("went", live, now);
        }
        if (shook) Console.WriteLine("  the camera shakes");
        foreach (string sound in Engine.played) Console.WriteLine($"  play: {sound}");
        foreach (string line in Engine.logged) Console.WriteLine($"  log: {line}");
        Engine.played.Clear();
        Engine.logged.Clear();
        shown = screen;
        live = now;
    }

    // The names in one list that the other lacks, as often as they are missing.
    static void List(string what, List<string> names, List<string> others)
    {
        var missing = names.ToList();
        others.ForEach(name => missing.Remove(name));
        if (missing.Any()) Console.WriteLine($"  {what}: {string.Join(", ", missing)}");
    }

    // What the screen shows: the renderers in view, the texts with their canvas, the player's and the
    // loading screen's animation, and the music's volume to the nearest 0.05.
    static Dictionary<string, string> Screen()
    {
        var screen = new Dictionary<string, string> { ["scene"] = SceneManager.GetActiveScene().name };
        void Show(string key, string value)
        {
            while (screen.ContainsKey(key)) key += "'";
            screen[key] = value;
        }
        foreach (SpriteRenderer r in Object.FindObjectsOfType<SpriteRenderer>())
        {
            Vector3 at = r.transform.position;
            if (r.enabled && Math.Abs(at.x) < 2 && Math.Abs(at.y) < 1.5f)
                Show(r.gameObject.name, $"{r.sprite?.name ?? "blank"} at ({at.x:0.0}, {at.y:0.0})" + (r.color.a < 1 ? $" (alpha {r.color.a:0.0})" : ""));
        }
        foreach (Text t in Object.FindObjectsOfType<Text>())
            if (!string.IsNullOrEmpty(t.text))
            {
                Show(t.gameObject.name, $"\"{t.text.Replace("\n", " / ")}\"");
                Show(t.gameObject.name + " canvas alpha", $"{t.transform.parent.gameObject.GetComponent<CanvasGroup>().alpha:0.0}");
            }
        foreach (string name in new[] { "Player", "Loading" })
        {
            var animator = GameObject.Find(name)?.GetComponent<Animator>();
            if (animator != null && animator.values.ContainsValue(true))
                Show(name + " animation", string.Join(", ", animator.values.Where(v => v.Value is true).Select(v => v.Key)));
        }
        var music = GameObject.Find("Music")?.GetComponent<AudioSource>();
        if (music != null) Show("music volume", $"{Math.Round(music.volume * 20) / 20:0.00}");
        return screen;
    }
}

// Drives the example's scenes through the stand-in's frames, as a player at the keyboard would.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    protected Play()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Scenes.Open();
    }

    protected static scriptController Controller => GameObject.Find("GameController").GetComponent<scriptController>();
    protected static scriptPlayer Player => GameObject.Find("Player").GetComponent<scriptPlayer>();

    protected static void Press(params string[] keys) => Scenes.Play(Scenes.keyStep, keys);

    protected static void Wait(float seconds) => Scenes.Play(seconds);

    /// <summary>Picks the level on the level select screen and waits for GameScene.</summary>
    protected static void Enter(int level)
    {
        Press("return");
        for (int i = 0; i < level; i++) Press("down");
        Press("return");
        Wait(1.2f);
    }

    /// <summary>Runs frames until done, a minute of game time at most; true when the camera shook.</summary>
    protected static bool Until(Func<bool> done)
    {
        bool shook = false;
        for (float end = Engine.time + 60; !done() && Engine.time < end;) shook |= Scenes.Play(Engine.step);
        return shook;
    }

    /// <summary>Plays as a good player would until done: in the input window, strikes at an enemy
    /// and parries a projectile in reach.</summary>
    protected static void Fight(Func<bool> done)
    {
        for (float end = Engine.time + 60; !done() && Engine.time < end;)
        {
            var near = Object.FindObjectsOfType<scriptEnemy>().FirstOrDefault(e => e.GetComponent<BoxCollider2D>().enabled
                && e.transform.position.x > 0 && e.transform.position.x < 0.95f);
            if (near != null && Controller.beatSpace != 0 && Player.state == 0) InWindow(near.tag == "Projectile");
            else Engine.Frame();
        }
    }

    /// <summary>Waits for the input window, then strikes on its side, or parries.</summary>
    protected static void InWindow(bool parry = false)
    {
        Until(() => Controller.beatSpace != 0 && Player.state == 0);
        Engine.Frame(parry ? "space" : Controller.beatSpace == 1 ? "up" : "down");
    }
}

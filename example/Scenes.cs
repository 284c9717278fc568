// The host's part: builds MenuScene and GameScene as Unity would load them, with the objects that the
// scripts find by name or tag or are handed in the inspector. Sprites are blank placeholders named
// after the field they fill.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>A key step presses its keys in its first frame and lasts this long.</summary>
    public const float keyStep = 0.125f;

    /// <summary>Starts anew in MenuScene and runs its first frame.</summary>
    public static void Open()
    {
        Engine.Reset();
        SceneManager.scenesInBuild = new[] { "MenuScene", "GameScene" };
        // Engine.Load calls this after removing the old scene's root objects that are not kept, so
        // each load builds its scene afresh. Any name other than MenuScene builds GameScene.
        SceneManager.sceneLoaded = scene => { if (scene.name == "MenuScene") Menu(); else Game(); };
        SceneManager.LoadScene("MenuScene");
        // LoadScene only records the name, so this frame does the load and then runs Start and
        // Update of every script just built; the clock ends at one step, 1/64 s.
        Engine.Frame();
    }

    /// <summary>Presses the keys in one frame, then runs frames for the rest of the seconds;
    /// true when the camera shook meanwhile.</summary>
    public static bool Play(float seconds, params string[] keys)
    {
        bool shook = false;
        // The first pass always runs, because keys is not yet null (a wait passes an empty array),
        // and later passes press nothing. Stopping half a step short absorbs float drift: a
        // keyStep from time t runs frames at t + 1/64 up to t + 8/64, eight in all, since t + 7/64
        // is still below t + 7.5/64.
        for (float end = Engine.time + seconds; !Engine.quit && (keys != null || Engine.time < end - Engine.step / 2); keys = null)
        {
            Engine.Frame(keys ?? new string[0]);
            Vector3? camera = GameObject.Find("Main Camera")?.transform.localPosition;
            // The camera is built at local (0, 0, -10), so any x or y offset counts as a shake,
            // and testing after every frame also catches a shake that ends before the step does.
            // MenuScene has no camera, so it never shakes there.
            shook |= camera != null && (camera.Value.x != 0 || camera.Value.y != 0);
        }
        return shook;
    }

    static void Menu()
    {
        var controller = Sprites(Obj("GameController", tag: "GameController").AddComponent<scriptController>());
        controller.endScreen = Obj("EndScreen", controller.gameObject).AddComponent<CanvasGroup>();
        controller.scoreText = Obj("ScoreText", controller.endScreen.gameObject).AddComponent<Text>();
        controller.backSprite = Obj("Background", controller.gameObject).AddComponent<SpriteRenderer>();
        GameObject music = Obj("Music", tag: "MusicController");
        music.AddComponent<AudioSource>();
        music.AddComponent<scriptMusic>();
        SoundAndLoading();
        GameObject main = Obj("Menu");
        main.AddComponent<SpriteRenderer>();
        var menu = Sprites(main.AddComponent<scriptMenu>());
        // At y = -2 the menu items lie outside the band that Program.Screen reports (|y| < 1.5),
        // so they are listed only once moved into it.
        menu.menuStart = Obj("MenuStart", y: -2).AddComponent<SpriteRenderer>();
        menu.menuAbout = Obj("MenuAbout", y: -2).AddComponent<SpriteRenderer>();
        menu.menuQuit = Obj("MenuQuit", y: -2).AddComponent<SpriteRenderer>();
        menu.lock1 = Obj("Lock1", menu.menuStart.gameObject, -0.5f, -2);
        menu.lock2 = Obj("Lock2", menu.menuStart.gameObject, 0, -2);
        menu.lock3 = Obj("Lock3", menu.menuStart.gameObject, 0.5f, -2);
        foreach (GameObject padlock in new[] { menu.lock1, menu.lock2, menu.lock3 }) padlock.AddComponent<SpriteRenderer>();
        GameObject samurai = Obj("MenuSamurai", x: -1);
        samurai.AddComponent<SpriteRenderer>();
        Sprites(samurai.AddComponent<scriptMenuSamurai>());
    }

    static void Game()
    {
        Obj("Main Camera", z: -10).AddComponent<scriptCamera>();
        SoundAndLoading();
        GameObject orb = Obj("Orb", tag: "Orb");
        // A prefab root counts as inactive, so Find, FindObjectsOfType and the frame loop skip it
        // and its script never starts; only copies made by Instantiate take part.
        orb.prefab = true;
        Box(orb, 0.2f);
        orb.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "orb" };
        orb.AddComponent<scriptOrb>();

        GameObject player = Obj("Player", tag: "Player");
        player.AddComponent<Animator>();
        Box(player, 0.5f);
        var p = Sprites(player.AddComponent<scriptPlayer>());
        p.hitSpark = Particles(player, "hitSpark");
        p.hitSparkle = Particles(player, "hitSparkle");
        // Touch runs before Update in each frame, so a box that PlayerClips switches on first
        // meets other boxes in the following frame.
        var clips = player.AddComponent<PlayerClips>();
        clips.slash = Box(Obj("Slash", player, 0.5f, tag: "Mask"), 0.5f).gameObject;
        clips.parry = Box(Obj("Parry", player, 0.25f, tag: "Parry"), 0.5f).gameObject;
        // Touch leaves inactive boxes out, so these boxes meet nothing until switched on, and each
        // switch-on can raise OnTriggerEnter2D again.
        clips.slash.SetActive(false);
        clips.parry.SetActive(false);
        Obj("Health", x: -1, y: 0.8f, tag: "UI").AddComponent<SpriteRenderer>();
        Obj("RhythmBar", y: -0.8f, tag: "UI").AddComponent<SpriteRenderer>();
        Obj("PlayerFace", y: -0.8f).AddComponent<SpriteRenderer>();

        var tutorial = Obj("Tutorial").AddComponent<scriptTutorial>();
        Canvas(tutorial.gameObject, "TutorialCanvas", "TutorialText");
        tutorial.spawnPoint = Obj("SpawnPoint", x: 3).transform;
        tutorial.enemy = Enemy("Enemy", null, 0, "Enemy", orb);
        tutorial.enemy.prefab = true;
        p.lvl0 = tutorial;

        // E an enemy, P a projectile, from x = 2 on, one beat apart
        string[] levels = { "EPE", "EEPE", "PEPEE" };
        for (int l = 1; l <= 3; l++)
        {
            var level = Obj("Level" + l).AddComponent<scriptLevel>();
            level.level = l;
            // For "EPE" this gives Level1 E1 at x 2 tagged Enemy, Level1 P2 at x 3 tagged
            // Projectile and Level1 E3 at x 4. The level object sits at the origin, so these are
            // world positions as well.
            for (int i = 0; i < levels[l - 1].Length; i++)
                Enemy($"Level{l} {levels[l - 1][i]}{i + 1}", level.gameObject, 2 + i, levels[l - 1][i] == 'E' ? "Enemy" : "Projectile", orb);
        }

        var story = Sprites(Obj("EndScene").AddComponent<scriptEndScene>());
        story.level = 4;
        story.endScene = Obj("Backdrop", story.gameObject).AddComponent<SpriteRenderer>();
        Canvas(story.gameObject, "StoryCanvas", "StoryText");
        Box(Obj("LevelBounds", x: -3, tag: "Level"), 1);
    }

    static void SoundAndLoading()
    {
        GameObject sound = Obj("Sound");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<scriptSound>();
        GameObject loading = Obj("Loading");
        loading.AddComponent<Animator>();
        loading.AddComponent<scriptLoading>();
    }

    static void Canvas(GameObject owner, string canvas, string text)
    {
        GameObject group = Obj(canvas, owner);
        // Canvases start hidden. Program reads each text's alpha from its parent's CanvasGroup, so
        // the text has to be a direct child of this group.
        group.AddComponent<CanvasGroup>().alpha = 0;
        Obj(text, group, y: 0.5f).AddComponent<Text>();
    }

    static GameObject Enemy(string name, GameObject parent, float x, string tag, GameObject orb)
    {
        GameObject g = Obj(name, parent, x, tag: tag);
        g.AddComponent<Animator>();
        g.AddComponent<Rigidbody2D>().isKinematic = true;
        Box(g, 0.4f);
        var enemy = g.AddComponent<scriptEnemy>();
        enemy.face = Obj(name + " face", g, x, -0.8f);
        enemy.face.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "face" };
        enemy.orb = orb;
        enemy.hitLine = Particles(g, "hitLine");
        enemy.hitSpark = Particles(g, "hitSpark");
        enemy.parrySpark = Particles(g, "parrySpark");
        return g;
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        // The position is set after the parent, so it is a world position, and the parent must
        // already be placed.
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent?.transform;
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    static BoxCollider2D Box(GameObject g, float width)
    {
        var box = g.AddComponent<BoxCollider2D>();
        // Every box is 1 tall. Touch has two boxes meet when their centres are closer than half
        // their summed widths and less than 1 apart in y, so a player (0.5) meets an enemy (0.4)
        // at |dx| < 0.45.
        box.size = new Vector2(width, 1);
        return box;
    }

    static ParticleSystem Particles(GameObject g, string name)
    {
        var particles = g.AddComponent<ParticleSystem>();
        particles.name = name;
        return particles;
    }

    static T Sprites<T>(T script)
    {
        // Only public fields of type Sprite are filled. Each call passes what AddComponent
        // returned, so T is the concrete script type.
        foreach (var field in typeof(T).GetFields().Where(f => f.FieldType == typeof(Sprite)))
            field.SetValue(script, new Sprite { name = field.Name });
        return script;
    }
}

/// <summary>The player's animation clips as far as the game needs them: the slash box is out while
/// the player strikes, the parry box while it parries.</summary>
public class PlayerClips : MonoBehaviour
{
    public GameObject slash, parry;

    void Update()
    {
        var values = GetComponent<Animator>().values;
        // Only a parameter holding the boolean true counts as on. Integers and names that were
        // never set count as off.
        bool On(string name) => values.TryGetValue(name, out object value) && value is true;
        slash.SetActive(On("isStrikingUp") || On("isStrikingDown"));
        parry.SetActive(On("isParrying"));
    }
}

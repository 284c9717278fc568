// One test a job of the game, played from the start through the example's scenes.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Plays whole player journeys through the scenes and checks what each leaves behind: controller
/// and player fields, menu and tutorial state, sprites, on-screen text, played sounds and the save
/// file. Every test starts from the Play constructor, which points persistentDataPath at a new
/// temporary directory and reopens the scenes, so no test reads another's save, and the assembly
/// runs them one at a time. Input is keys pressed for a frame and game time waited, and the checks
/// are made after the waits that scene loads and fades need.
/// </summary>
public class JobTests : Play
{
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void StartOpensTheMenuAndKeepsOneControllerAndOneMusicAcrossScenes()
    {
        // Captured before leaving the menu so the Assert.Same checks can prove that the controller
        // surviving each scene load is this same instance.
        var controller = Controller;
        Assert.Equal("menuMain0", GameObject.Find("Menu").GetComponent<SpriteRenderer>().sprite.name);
        Enter(0);
        Assert.Same(controller, Controller);
        Press("escape");
        Press("escape");
        // 1.2 s of game time is the same wait that Enter allows for a scene load to finish.
        Wait(1.2f);
        Assert.Equal("MenuScene", Scene);
        // Finding by tag and calling Single fails if the return to the menu left a second
        // controller behind.
        Assert.Same(controller, GameObject.FindGameObjectsWithTag("GameController").Single().GetComponent<scriptController>());
        Assert.Single(GameObject.FindGameObjectsWithTag("MusicController"));
    }

    [Fact]
    public void MenuMovesWrapsAndOpensLevelSelectAboutAndQuit()
    {
        var menu = GameObject.Find("Menu").GetComponent<scriptMenu>();
        // Up from the first entry wraps to the last one, which the menuMain2 sprite shows; down
        // then wraps back to entry 0.
        Press("up");
        Assert.Equal("menuMain2", menu.GetComponent<SpriteRenderer>().sprite.name);
        Press("down");
        Assert.Equal(0, menu.select);
        // Return on entry 0 opens the level select (menuSelect 1).
        Press("return");
        Assert.Equal(1, menu.menuSelect);
        // Four downs from the first level entry, then return, bring the main menu back (menuSelect
        // 0).
        Press("down"); Press("down"); Press("down"); Press("down");
        Press("return");
        Assert.Equal(0, menu.menuSelect);
        // Entry 1 opens the about screen (menuSelect 2), and an up key leaves it with the cursor
        // still on entry 1.
        Press("down");
        Press("return");
        Assert.Equal(2, menu.menuSelect);
        Press("up");
        Assert.Equal((0, 1), (menu.menuSelect, menu.select));
        // After escape and return the cursor is on entry 2 but Engine.quit is still false; only
        // the second escape and return sets it.
        Press("escape");
        Press("return");
        Assert.Equal((0, 2), (menu.menuSelect, menu.select));
        Assert.False(Engine.quit);
        Press("escape");
        Press("return");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LevelSelectFollowsUnlockAndLoadsOnlyAnUnlockedLevel()
    {
        var menu = GameObject.Find("Menu").GetComponent<scriptMenu>();
        // With unlock 1, levels 0 and 1 are open, so lock1 is hidden while lock2 and lock3 show.
        Controller.unlock = 1;
        Press("return");
        Assert.Equal(new[] { false, true, true }, new[] { menu.lock1, menu.lock2, menu.lock3 }.Select(l => l.activeInHierarchy));
        // Level 2 is locked, so return there loads nothing, and the scene is still MenuScene after
        // the wait.
        Press("down"); Press("down");
        Press("return");
        Wait(1.2f);
        Assert.Equal("MenuScene", Scene);
        Press("up");
        Press("return");
        // Return on an unlocked level first sets the Loading animator's Start trigger; GameScene
        // with level 1 follows after the wait.
        Assert.Equal(true, GameObject.Find("Loading").GetComponent<Animator>().values["Start"]);
        Wait(1.2f);
        Assert.Equal(("GameScene", 1), (Scene, Controller.level));
    }

    [Fact]
    public void BeatFlipsEveryBeatAndTheWindowOpensOnTheOppositeHalf()
    {
        var samurai = GameObject.Find("MenuSamurai").GetComponent<SpriteRenderer>();
        int beat = Controller.beat;
        // Runs frames until the beat flips, so the timing below is measured from a flip.
        Until(() => Controller.beat != beat);
        float flipped = Engine.time;
        // One more frame lets the samurai sprite follow the new beat: upBeat on beat 1, downBeat
        // otherwise.
        Engine.Frame();
        Assert.Equal(Controller.beat == 1 ? "upBeat" : "downBeat", samurai.sprite.name);
        Wait(0.2f);
        // 0.2 s after a flip the input window is still shut.
        Assert.Equal(0, Controller.beatSpace);
        Until(() => Controller.beatSpace != 0);
        // The window opens on the other half: beat 1 gives beatSpace 2 and beat 2 gives 1.
        Assert.Equal(3 - Controller.beat, Controller.beatSpace);
        beat = Controller.beat;
        Until(() => Controller.beat != beat);
        // Consecutive flips are 0.429 s apart, within one frame step either way.
        Assert.InRange(Engine.time - flipped, 0.429f - Engine.step, 0.429f + Engine.step);
    }

    [Fact]
    public void TutorialPagesTheTextTeachesStrikesAndParriesAndWinsOnOneHit()
    {
        Enter(0);
        var tutorial = GameObject.Find("Tutorial").GetComponent<scriptTutorial>();
        Press("space");
        Assert.Equal("???:\nHein?...Que se passe t-il?...", tutorial.GetComponentInChildren<Text>().text);
        // Nine more spaces page the tutorial to state 10, where it waits for actions in the
        // window.
        for (int i = 1; i < 10; i++) Press("space");
        Assert.Equal(10, tutorial.state);
        // Two strikes, a parry and another strike keep state 10; the next parry moves it to 11.
        InWindow(); InWindow(); InWindow(true); InWindow();
        Assert.Equal(10, tutorial.state);
        InWindow(true);
        Assert.Equal(11, tutorial.state);
        for (int i = 0; i < 6; i++) Press("space");
        // Fight strikes and parries until the tutorial reaches state 17; the closing space and 1.1
        // s then leave win 2, unlock 1 and score 500.
        Fight(() => tutorial.state != 17);
        Press("space");
        Wait(1.1f);
        Assert.Equal((2, 1, 500), (Controller.win, Controller.unlock, Controller.score));
    }

    [Fact]
    public void FightScoresSlashesAndParriesCostsAHitAndShowsTheLevel()
    {
        Controller.unlock = 1;
        Enter(1);
        Assert.Equal("lvl1Sprite", Controller.backSprite.sprite.name);
        // Standing still lets the first enemy land a hit; Until returns true here because the
        // camera shook.
        Assert.True(Until(() => Player.health < 3));
        // A hit costs 100 points and resets the combo.
        Assert.Equal((-100, 0), (Controller.score, Player.combo));
        Assert.Contains("sndHurt (volume 1.00, pitch 1.00)", Engine.played);
        Fight(() => Controller.win != 0);
        // Good play then wins with combo 2 and rank 1; slashes play their sound at volume 0.5.
        Assert.Equal((1150, 2, 1), (Controller.score, Player.combo, Controller.rank));
        Assert.Contains(Engine.played, p => p.StartsWith("sndParry"));
        Assert.Contains(Engine.played, p => p.StartsWith("sndSlash (volume 0.50"));
        // A camera that stands off the origin shakes around where it stands.
        var camera = new GameObject("Camera off the origin").AddComponent<scriptCamera>();
        camera.transform.localPosition = new Vector3(1, 2, -10);
        // A frame between placing the camera and shaking it lets it take in its new position.
        Engine.Frame();
        camera.ScreenShake();
        Engine.Frame();
        // After a shake frame the camera is within 0.02 of where it was placed, not around the
        // origin.
        Assert.InRange(camera.transform.localPosition.x, 0.98f, 1.02f);
        Assert.InRange(camera.transform.localPosition.y, 1.98f, 2.02f);
    }

    [Fact]
    public void OrbHomesOnThePlayerAndHealsOrGivesFiftyAtFullHealth()
    {
        Enter(0);
        // The orb prefab is reached through the tutorial's enemy prefab.
        var orb = GameObject.Find("Tutorial").GetComponent<scriptTutorial>().enemy.GetComponent<scriptEnemy>().orb;
        Player.health = 2;
        // An orb spawned at x 0.5 reaches the player within 2 s, healing from 2 to 3 without
        // adding score.
        Object.Instantiate(orb, new Vector3(0.5f, 0, 0), default);
        Wait(2);
        Assert.Equal((3, 0), (Player.health, Controller.score));
        Object.Instantiate(orb, new Vector3(0.5f, 0, 0), default);
        Wait(2);
        // At full health the same orb adds 50 points instead.
        Assert.Equal((3, 50), (Player.health, Controller.score));
        Assert.Contains(Engine.played, p => p.StartsWith("sndCollect"));
    }

    [Fact]
    public void OnlyTheChosenLevelRunsAndClearingItShowsTheResultAndSavesTheUnlock()
    {
        Controller.unlock = 1;
        Enter(1);
        // Only the chosen level's objects exist, so nothing named Level2 is found in level 1.
        Assert.Null(GameObject.Find("Level2"));
        Assert.Equal((3, 3), (Controller.rank, Controller.initRank));
        Fight(() => Controller.win != 0);
        // 2.5 s after the win the end screen has faded fully in (alpha 1).
        Wait(2.5f);
        Assert.Equal(1, Controller.endScreen.alpha);
        Assert.Equal("SANS FAUTES!\nScore: 1750\n\nAppuie sur ECHAP pour aller au menu principal\nAppuie sur ESPACE pour aller au niveau suivant",
            Controller.scoreText.text);
        // Clearing level 1 writes unlock 2 to GameData.save as JSON.
        Assert.Equal("{\"levelsUnlocked\":2}", File.ReadAllText(Path.Combine(Application.persistentDataPath, "GameData.save")));
        // Space goes on to level 2, whose backdrop is lvl2Sprite and whose starting rank is 4.
        Press("space");
        Wait(1.2f);
        Assert.Equal((2, "lvl2Sprite"), (Controller.level, Controller.backSprite.sprite.name));
        Assert.Equal(4, Controller.initRank);
    }

    [Fact]
    public void AtNoLifeThePlayerDiesAndTheResultOffersARestart()
    {
        Controller.unlock = 1;
        Enter(1);
        // At one life the next hit kills: player state 5 and lost set.
        Player.health = 1;
        Wait(3);
        Assert.Equal((5, true), (Player.state, Controller.lost));
        Assert.Equal("PERDU!\nScore: -100\n\nAppuie sur ECHAP pour aller au menu principal\nAppuie sur ESPACE pour recommencer",
            Controller.scoreText.text);
        // Space restarts the same level with score 0 and full health.
        Press("space");
        Wait(1.2f);
        Assert.Equal(("GameScene", 1, 0, 3), (Scene, Controller.level, Controller.score, Player.health));
    }

    [Fact]
    public void EscapePausesTheFightAndSpaceResumesIt()
    {
        Controller.unlock = 1;
        Enter(1);
        // While paused the enemy does not move for a full second, and the score text reads PAUSE.
        Press("escape");
        var enemy = GameObject.Find("Level1 E1").transform;
        float x = enemy.position.x;
        Wait(1);
        Assert.Equal(x, enemy.position.x);
        Assert.StartsWith("PAUSE", Controller.scoreText.text);
        // After space resumes the fight, the enemy moves left again.
        Press("space");
        Wait(0.5f);
        Assert.Equal((0, false), (Controller.win, Controller.paused));
        Assert.True(enemy.position.x < x);
    }

    [Fact]
    public void SavedUnlockIsReadAtStartAndABrokenSaveIsIgnored()
    {
        Controller.unlock = 2;
        // Saved unlock 2 is read back when the scenes reopen, and the load logs "Game Loaded!".
        SaveSystem.SaveGame(Controller);
        Scenes.Open();
        Assert.Equal(2, Controller.unlock);
        Assert.Contains("Game Loaded!", Engine.logged);
        // An unreadable save makes LoadGame return null, and the reopened game starts with unlock
        // 0.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "GameData.save"), "{broken");
        Assert.Null(SaveSystem.LoadGame());
        Scenes.Open();
        Assert.Equal(0, Controller.unlock);
    }

    [Fact]
    public void ClosingStoryPagesTheTextChangesTheBackdropAndReturnsToTheMenu()
    {
        // Unlock 3 opens the last level; winning it and pressing space leads to the closing story.
        Controller.unlock = 3;
        Enter(3);
        Fight(() => Controller.win == 2);
        Press("space");
        Wait(1.2f);
        var story = GameObject.Find("EndScene").GetComponent<scriptEndScene>();
        Assert.Equal("end0", story.endScene.sprite.name);
        // Each space pages the story: after 1.5 s the second text shows over end1; a third space
        // reaches state 3 within 3 s, and 8.5 s more return to MenuScene.
        Press("space");
        Wait(1.5f);
        Assert.Equal("Les habitants pourraient revivre en paix. Tout prendrait fin avec ce dernier coup de sabre...",
            story.GetComponentInChildren<Text>().text);
        Assert.Equal("end1", story.endScene.sprite.name);
        Press("space");
        Wait(3);
        Assert.Equal(3, story.state);
        Wait(8.5f);
        Assert.Equal("MenuScene", Scene);
    }

    [Fact]
    public void MusicFadesToItsVolumeInTheMenuAndInTheGame()
    {
        var music = GameObject.Find("Music").GetComponent<AudioSource>();
        Wait(1);
        // The music reaches 0.75 in the menu within a second and fades to about 0.4 after entering
        // the tutorial.
        Assert.Equal(0.75f, music.volume);
        Enter(0);
        Wait(1);
        Assert.InRange(music.volume, 0.39f, 0.41f);
    }
}

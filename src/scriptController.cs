/*
 * Saves the unlocked-level count as JSON in the persistent data folder and runs one game-wide
 * controller that lives across scene loads. The controller keeps a beat clock that other scripts
 * read. A `win` state machine runs the end of a level: 0 hides the end screen, 1 unlocks a level
 * and saves after a second, 3 marks a loss and 4 a pause. All three lead to 2, which fades in the
 * end screen and waits for space or escape to load a scene through the loading screen. It also
 * swaps the background when `change` is set and rates `rank` against `initRank`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;

[System.Serializable]
public class GameData
{
    public int levelsUnlocked;

    public GameData (scriptController controller)
    {
        // Only the unlock count is stored; level, score and rank are not written.
        levelsUnlocked = controller.unlock;
    }
}

public static class SaveSystem
{
    public static void SaveGame(scriptController controller)
    {
        string path = Application.persistentDataPath + "/GameData.save";

        // Each call replaces the whole save file with the current unlock count.
        File.WriteAllText(path, JsonUtility.ToJson(new GameData(controller)));
    }

    public static GameData LoadGame()
    {
        string path = Application.persistentDataPath + "/GameData.save";
        if (File.Exists(path))
        {
            try
            {
                // JsonUtility throws ArgumentException on malformed JSON, so a damaged file reads
                // as no save rather than stopping the game.
                return JsonUtility.FromJson<GameData>(File.ReadAllText(path));
            }
            catch (System.ArgumentException)
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }
}

public class scriptController : MonoBehaviour {
    public float beatTimer;
    public int beatSpace;
    public int beat;
    public int level;
    public int unlock;
    public int win;
    public int score;
    public int initRank;
    public int rank;
    string rankText;
    public bool lost;
    public bool paused;
    float winWait;
    public bool change;
    scriptLoading loadingScreen;
    public CanvasGroup endScreen;
    public Text scoreText;
    public SpriteRenderer backSprite;

    public Sprite lvl1Sprite;
    public Sprite lvl2Sprite;
    public Sprite lvl3Sprite;

    void Start ()
    {
        //This object will never destroy
        if (GameObject.FindGameObjectsWithTag("GameController").Length > 1 ) {
            Destroy (gameObject);
        }
        DontDestroyOnLoad (gameObject);

        //Find the loading screen animator
        loadingScreen = GameObject.Find("Loading").GetComponent<scriptLoading>();

        //Start count boops for beat and beatSpace
        InvokeRepeating ("BeatCount", 0, 0.429f);

        //Load game
        if (File.Exists(Application.persistentDataPath + "/GameData.save")){
        GameData data = SaveSystem.LoadGame();
        // With no file or an unreadable one, unlock keeps the value it already holds.
        if (data != null) {
        unlock = data.levelsUnlocked;
        Debug.Log ("Game Loaded!");
        }
        }
    }

    void Update () {

        //Make screen, the result of the fight, invisible
        if (win == 0) {
            endScreen.alpha = 0;
        }

        //If player won then wait a while and save game and take it from there
        if (win == 1) {
            // One second after the win, unlock rises by one up to 3 and is saved; the menu's three
            // level locks read this same value.
            winWait += Time.deltaTime;
            if (winWait >= 1) {
                winWait = 0;
                win = 2;
                if (unlock < 3){
                    unlock += 1;
                }
                SaveSystem.SaveGame(this);
                Debug.Log ("Game Saved!");
            }
    }

        //If player lost start the 'paused' state and take it from there
        if (win == 3) {
            // lost stays true into state 2, which selects the restart prompt instead of the
            // next-level prompt.
            lost = true;
            winWait += Time.deltaTime;
            if (winWait >= 1) {
                winWait = 0;
                win = 2;
            }
        }

        //If player pressed escape start the 'paused' state and take it from there
        if (win == 4) {
            paused = true;
            winWait += Time.deltaTime;
            // winWait is never negative, so the pause moves to state 2 on the same frame with no
            // wait.
            if (winWait >= 0) {
                winWait = 0;
                win = 2;
            }
        }

        //declare screen score text info and start fade in
        if (win == 2) {

            if (endScreen.alpha < 1) {
                // Alpha rises by one per second, so the screen reaches full opacity in about a
                // second and is then clamped at 1.
                endScreen.alpha += 1 * Time.deltaTime;
            } else {
                endScreen.alpha = 1;
            }

        //PAUSE INFO
            if (paused) {

            scoreText.text = ("PAUSE\n\nAppuie sur ECHAP pour aller au menu principal\nAppuie sur ESPACE pour continuer");

            //resume level
                if (   Input.GetKeyDown("space")    )
            {
                    // Resuming reloads nothing; going back to state 0 hides the end screen on the
                    // next pass.
                    win = 0;
                    paused = false;
                    lost = false;
                    scriptSound.PlaySound("sndSelect");
                }

            //get back to menu
                if (   Input.GetKeyDown("escape")    )
            {
                    win = 0;
                    score = 0;
                    paused = false;
                    lost = false;
                    // The loading screen is looked up again because this controller outlives scene
                    // loads, and the reference cached in Start may belong to an earlier scene.
                    loadingScreen = GameObject.Find("Loading").GetComponent<scriptLoading>();
                    loadingScreen.Load("MenuScene");
                    scriptSound.PlaySound("sndConfirm");
                }

            }
            else if (lost) {

                scoreText.text = (rankText + "\nScore: " + score + "\n\nAppuie sur ECHAP pour aller au menu principal\nAppuie sur ESPACE pour recommencer");

            //restart level
                if (   Input.GetKeyDown("space")    )
            {
                    win = 0;
                    score = 0;
                    lost = false;
                    paused = false;
                    loadingScreen = GameObject.Find("Loading").GetComponent<scriptLoading>();
                    loadingScreen.Load("GameScene");
                    scriptSound.PlaySound("sndConfirm");
                }

            //get back to menu
                if (   Input.GetKeyDown("escape")    )
            {
                    win = 0;
                    score = 0;
                    lost = false;
                    paused = false;
                    loadingScreen = GameObject.Find("Loading").GetComponent<scriptLoading>();
                    loadingScreen.Load("MenuScene");
                    scriptSound.PlaySound("sndConfirm");
                }

            } else {

            scoreText.text = (rankText + "\nScore: " + score + "\n\nAppuie sur ECHAP pour aller au menu principal\nAppuie sur ESPACE pour aller au niveau suivant");

            //go to the next level
                if (   Input.GetKeyDown("space")    )
            {
                    win = 0;
                    score = 0;
                    lost = false;
                    paused = false;
                    loadingScreen = GameObject.Find("Loading").GetComponent<scriptLoading>();
                    // Scripts in the game scene compare their own level with this value to decide
                    // which one runs, so the increment picks the next one.
                    level += 1;
                    loadingScreen.Load("GameScene");
                    scriptSound.PlaySound("sndConfirm");
                }

            //get back to menu
                if (   Input.GetKeyDown("escape")    )
            {
                    win = 0;
                    score = 0;
                    lost = false;
                    paused = false;
                    loadingScreen = GameObject.Find("Loading").GetComponent<scriptLoading>();
                    loadingScreen.Load("MenuScene");
                    scriptSound.PlaySound("sndConfirm");
                }
            }

        } else {

            endScreen.alpha = 0;

        }

        //menu reset
        if (SceneManager.GetActiveScene().buildIndex == 0) {

            // While the scene at build index 0 is active, the end-of-level state is cleared on
            // every frame.
            win = 0;
            score = 0;
            lost = false;
            paused = false;

        }

//Change the game background depending of the level
        if (change) {
            // change is a one-shot request cleared here. Level 0 or 1 gets the first background,
            // level 2 the second and anything above the third.
            change = false;

            if (level <= 1) {
                backSprite.sprite = lvl1Sprite;
            }

            if (level == 2) {
                backSprite.sprite = lvl2Sprite;
            }

            if (level >= 3) {
                backSprite.sprite = lvl3Sprite;
            }
        }

        //Check total score level
        if (rank <= 0) {
            rankText = ("SANS FAUTES!");
        }
        if (rank > 0 && rank <= initRank/3) {
            rankText = ("TRES BIEN!");
        }
        if (rank > initRank/3 && rank <= initRank/2) {
            rankText = ("BIEN!");
        }
        if (rank > initRank/2) {
            rankText = ("PAS MAL!");
        }
        if (rank == initRank && initRank != 0) {
            rankText = ("PERDU!");
        }
    }

    //Beat flip flop
    void BeatCount () {
        if (beat == 2) {
            beat = 1;
        } else {
            beat = 2;
        }
        // Each flip starts a fresh timer that clears beatSpace partway through this beat.
        StartCoroutine (BeatSpaceTime ());
    } 
    void BeatSpace () {
        // beatSpace takes the beat that comes next: while beat is 2 it becomes 1.
        if (beat == 2) {
            beatSpace = 1;
        } else {
            beatSpace = 2;
        }
    }

    /// <summary>
    /// Suppose beat flips to 2 at t=0. beatSpace is 0 at 0.15 and becomes 1 at 0.279. beat flips to
    /// 1 at 0.429, and beatSpace drops to 0 at 0.579 and becomes 2 at 0.708. So beatSpace is
    /// non-zero in a window that spans each flip.
    /// </summary>
    IEnumerator BeatSpaceTime () {
        yield return new WaitForSecondsRealtime (0.15f);
        beatSpace = 0;
        Invoke ("BeatSpace", 0.129f);
    }

}

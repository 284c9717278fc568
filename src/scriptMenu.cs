/*
 * Runs the main menu as a state machine kept in menuSelect: 0 is the main list, 1 level select, 2
 * about and 3 quit confirmation. Up and down move one shared `select` index, and each screen wraps
 * it to its own range and shows it by swapping sprites. A confirm press changes the screen or acts
 * on the chosen entry. The inactive screens ease down to y = -2 and the active one eases to the
 * origin. A chosen level is checked against the controller's unlock count and written to the
 * controller when the game scene starts loading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class scriptMenu : MonoBehaviour {
    public int menuSelect;
    public float pressDelay;
    public int select;

    SpriteRenderer menuMain;

    public Sprite menuMain0;
    public Sprite menuMain1;
    public Sprite menuMain2;

    public SpriteRenderer menuStart;
    public SpriteRenderer menuAbout;
    public SpriteRenderer menuQuit;

    public Sprite menuStart0;
    public Sprite menuStart1;
    public Sprite menuStart2;
    public Sprite menuStart3;
    public Sprite menuStart4;

    public Sprite menuQuit0;
    public Sprite menuQuit1;

    public GameObject lock1;
    public GameObject lock2;
    public GameObject lock3;

    scriptController controller;
    scriptLoading loadingScreen;

    void Start () {
        menuMain = GetComponent<SpriteRenderer>();
        controller = GameObject.Find("GameController").GetComponent<scriptController>();
        loadingScreen = GameObject.Find("Loading").GetComponent<scriptLoading>();
    }

    void Update () {

        // Escape jumps to the quit screen from any screen without resetting select, so the quit
        // screen wraps whatever index is left; a 3 becomes 0.
        if (   Input.GetKeyDown("escape")    )
        {
            menuSelect = 3;
            scriptSound.PlaySound("sndConfirm");
        }

        if (   Input.GetKeyDown("up")    )
        {
            select -= 1;
            scriptSound.PlaySound("sndSelect");
        }

        if (   Input.GetKeyDown("down")    )
        {
            select += 1;
            scriptSound.PlaySound("sndSelect");
        }

        // The countdown is clamped to exactly 0 because the confirm checks below test for equality
        // with 0.
        if (pressDelay > 0) { pressDelay -= Time.deltaTime; } else { pressDelay = 0; }

        if (menuSelect == 0) {

      //Header
            if (select > 2)
            {
            	select = 0;
            }

            if (select < 0)
            {
            	select = 2;
            }

            if (select == 0) {
                menuMain.sprite = menuMain0;
            }

            if (select == 1) {
                menuMain.sprite = menuMain1;
            }

            if (select == 2) {
                menuMain.sprite = menuMain2;
            }

        // One keypress is seen by every block in this frame. Setting pressDelay here stops the
        // screen just opened below from also taking the same press.
        if (   Input.GetKeyDown("return") || Input.GetKeyDown("space")   )
        {
            if (pressDelay == 0) {
                scriptSound.PlaySound("sndConfirm");
                if (select == 0) {
            		menuSelect = 1;
            		}

            	if (select == 1) {
            		menuSelect = 2;
            		}

            	if (select == 2) {
            		menuSelect = 3;
            		}

                pressDelay = 0.1f;

            	// Resetting select makes each sub-screen open on its first entry.
            	select = 0;
            }
        }
        }

        //START screen
        if (menuSelect == 1) {

            // Lock N is hidden once unlock reaches N. For example, with unlock 1 only lock1
            // disappears.
            if (controller.unlock >= 1) {
                lock1.SetActive (false);
            } else {
                lock1.SetActive (true);
            }

            if (controller.unlock >= 2) {
                lock2.SetActive (false);
            } else {
                lock2.SetActive (true);
            }

            if (controller.unlock >= 3) {
                lock3.SetActive (false);
            } else {
                lock3.SetActive (true);
            }

            // The panel moves 5·deltaTime of the remaining distance each frame, so it eases in and
            // slows near the target.
            menuStart.gameObject.transform.position = Vector3.Lerp (menuStart.gameObject.transform.position,
            new Vector3 (0, 0, 0), 5f * Time.deltaTime);

            // The five entries are four levels (0–3) and back (4).
            if (select > 4)
            {
                select = 0;
            }

            if (select < 0)
            {
                select = 4;
            }

            if (select == 0) {
                menuStart.sprite = menuStart0;
            }

            if (select == 1) {
                menuStart.sprite = menuStart1;
            }

            if (select == 2) {
                menuStart.sprite = menuStart2;
            }

            if (select == 3) {
                menuStart.sprite = menuStart3;
            }

            if (select == 4) {
                menuStart.sprite = menuStart4;
            }

        if (   Input.GetKeyDown("return") || Input.GetKeyDown("space")   )
        {
            if (pressDelay == 0) {

                scriptSound.PlaySound("sndConfirm");
                
                // A level loads only if its index is not above unlock. With unlock 2, entries 0–2
                // load and entry 3 only plays the sound. The level is set in the same frame while
                // the loader is still waiting.
                if (select >= 0 && select <= 3 &&
                    select <= controller.unlock) {
                    loadingScreen.Load("GameScene");
                    controller.level = select;
                }

                if (select == 4) {
            		// Back returns to the main list with the first entry highlighted.
            		menuSelect = 0;
                    select = 0;
            		}

                pressDelay = 0.1f;

            }
        }

        } else {
            menuStart.gameObject.transform.position = Vector3.Lerp (menuStart.gameObject.transform.position,
            new Vector3 (0, -2, 0), 5f * Time.deltaTime);
        }


        //ABOUT screen
        if (menuSelect == 2) {

            menuAbout.gameObject.transform.position = Vector3.Lerp (menuAbout.gameObject.transform.position,
            new Vector3 (0, 0, 0), 5f * Time.deltaTime);

            // Any key closes About once the delay has run out, and select 1 leaves the About entry
            // highlighted on the main list.
            if (   Input.anyKeyDown &&  pressDelay == 0  )
            {
                scriptSound.PlaySound("sndSelect");
                menuSelect = 0;
                pressDelay = 0.1f;
                select = 1;
            }

        } else {
            menuAbout.gameObject.transform.position = Vector3.Lerp (menuAbout.gameObject.transform.position,
            new Vector3 (0, -2, 0), 5f * Time.deltaTime);
        }


        //QUIT screen
        if (menuSelect == 3) {

            menuQuit.gameObject.transform.position = Vector3.Lerp (menuQuit.gameObject.transform.position,
            new Vector3 (0, 0, 0), 5f * Time.deltaTime);

            // The quit screen has two entries: 0 quits and 1 goes back.
            if (select > 1)
            {
                select = 0;
            }

            if (select < 0)
            {
                select = 1;
            }

            if (select == 0) {
                menuQuit.sprite = menuQuit0;
            }

            if (select == 1) {
                menuQuit.sprite = menuQuit1;
            }

            if (   Input.GetKeyDown("return") || Input.GetKeyDown("space")   )
            {
                if (pressDelay == 0) {
                    scriptSound.PlaySound("sndConfirm");
                    
                    if (select == 0) {
                        Application.Quit ();
                    }

                    if (select == 1) {
                        menuSelect = 0;
                    }

                    pressDelay = 0.1f;
                    // select 2 makes the main list highlight its quit entry when the player backs
                    // out.
                    select = 2;
                }
            }

        } else {
            menuQuit.gameObject.transform.position = Vector3.Lerp (menuQuit.gameObject.transform.position,
            new Vector3 (0, -2, 0), 5f * Time.deltaTime);
        }

    }
}

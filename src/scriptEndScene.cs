/*
 * Plays the closing cutscene for one level. When the controller's level matches, it zeroes the
 * rank counters once. Each frame it fades the UI-tagged sprites and the caption canvas toward
 * their targets, and space moves through three background images and their captions. When the
 * captions are done, it hides them, waits two seconds and asks the loading screen for the ending
 * sequence. Outside its level the object turns itself off.
 */
using UnityEngine;
using UnityEngine.UI;

public class scriptEndScene : MonoBehaviour {
    public int level;
    public int state;
    bool start;
    bool isFading;
    int endNum;

    float uiAlpha;
    float uiAlphaTarget;
    float canvasTarget;
    float timer;
    float fade;

    scriptController controller;
    scriptPlayer player;
    public SpriteRenderer endScene;
    public Sprite end0;
    public Sprite end1;
    public Sprite end2;

    CanvasGroup canvas;
    Text speech;
    scriptLoading loadingScreen;

    // Use this for initialization
    void Start () {
        controller = GameObject.Find("GameController").GetComponent<scriptController>();
        player = GameObject.Find("Player").GetComponent<scriptPlayer>();

        canvas = GetComponentInChildren<CanvasGroup>();
        speech = GetComponentInChildren<Text>();
        loadingScreen = GameObject.Find("Loading").GetComponent<scriptLoading>();
        fade = 1;

        //Default end scene
        endScene.sprite = end0;
    }

    // Update is called once per frame
    void Update () {
        //Make script run if in level and if not
        if (controller.level == level) {
            if (controller.beat == 1) {
                gameObject.SetActive (true);
            }

            if (!start) {
                controller.rank = 0;
                controller.initRank = 0;
                start = true;
            }
        } else {
            gameObject.SetActive(false);
        }

//visual text components

        if (start) {
            GameObject[] UI = GameObject.FindGameObjectsWithTag("UI"); 

        //UI Elements Fade
        if (uiAlpha != uiAlphaTarget) {
            // Both alphas step toward their targets at one unit per second, in the direction given
            // by the sign of the gap.
            uiAlpha += Mathf.Sign(uiAlphaTarget - uiAlpha) * Time.deltaTime;
        }
        if (canvas.alpha != canvasTarget) {
            canvas.alpha += Mathf.Sign(canvasTarget - canvas.alpha) * Time.deltaTime;
        }

        for (var i = 0; i < UI.Length; i++) {
            // Each UI-tagged object needs a SpriteRenderer, or this lookup returns null and the
            // color assignment throws.
            UI[i].GetComponent<SpriteRenderer>().color = new Color (1f, 1f, 1f, uiAlpha);
        }

//End scene fade
        endScene.color = new Color (1f, 1f, 1f, fade);

        // endNum picks the image: 0 shows end0, 1 shows end1 and 2 or more shows end2; it grows by
        // one each time a fade-out finishes.
        if (endNum <= 0) {
            endScene.sprite = end0;
        }

        if (endNum == 1) {
            endScene.sprite = end1;
        }

        if (endNum >= 2) {
            endScene.sprite = end2;
        }

//------------------------
//Pass text
        if (   Input.GetKeyDown("space") && state < 2   )
        {
            state += 1;
            isFading = true;
        }

//Background fade
        if (isFading) {
            // Fading takes about 0.67 s at 1.5 per second. For example, a press at state 0 sets
            // state 1, and the end0 image fades out. When the fade reaches zero, endNum becomes 1,
            // and end1 fades back in.
            if (fade > 0) {
                fade -= Time.deltaTime * 1.5f;
            } else {
                fade = 0;
                endNum += 1;
                isFading = false;
            }
        } else {
            if (fade < 1) {
                fade += Time.deltaTime * 1.5f;
            } else {
                fade = 1;
            }
        }

//Texts
            if (state == 0) {
                uiAlphaTarget = 0;
                canvasTarget = 1;
                speech.text = ("Appuda arriva enfin au coeur du QG du commandant Odssuo.");
            }

            if (state == 1) {
            speech.text = ("Les habitants pourraient revivre en paix. Tout prendrait fin avec ce dernier coup de sabre...");
            }

            // The caption canvas fades away, and state 3 follows after two seconds.
            if (state == 2) {
                canvasTarget = 0;
                timer += Time.deltaTime;
                if (timer >= 2) {
                    state = 3;
                }
            }

            if (player.state == 5) {
                gameObject.SetActive (false);
            }

            if (state >= 3 && controller.level == level) {
                // From state 3 onward this runs on every frame while the level still matches.
                loadingScreen.LoadEnd();
            }

        }

    }
}

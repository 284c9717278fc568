/*
 * Runs the tutorial dialogue for one level as a numbered sequence of states. Space moves to the
 * next caption, except in two practice states that only the player's actions can end. Each frame
 * the UI-tagged sprites and the caption canvas fade toward targets set by the current state. State
 * 10 waits for three combo hits and two blocks. State 17 spawns enemies on a timer until a combo
 * hit lands. After state 18, the script sets the controller's win flag and destroys its object.
 * The object turns itself off when another level is chosen or the player's state is 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class scriptTutorial : MonoBehaviour {
    public int level;
    public int state;
    bool start;
    bool spawn;

    float spawnTimer;

    float uiAlpha;
    float uiAlphaTarget;
    float canvasTarget;

    scriptController controller;
    scriptPlayer player;

    CanvasGroup canvas;
    Text speech;

    public GameObject enemy;
    public Transform spawnPoint;

    // Use this for initialization
    void Start () {
        controller = GameObject.Find("GameController").GetComponent<scriptController>();
        player = GameObject.Find("Player").GetComponent<scriptPlayer>();

        canvas = GetComponentInChildren<CanvasGroup>();
        speech = GetComponentInChildren<Text>();
    }

    // Update is called once per frame
    void Update () {
        //Make script run if in level and if not
        if (controller.level == level) {
            if (controller.beat == 1) {
                gameObject.SetActive (true);
            }

            if (!start) {
                // With rank and initRank both 0, the controller's end screen shows the first
                // rating tier.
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
            // Alphas step toward their targets at one unit per second. The UI sprites start hidden
            // and are only shown at state 14.
            uiAlpha += Mathf.Sign(uiAlphaTarget - uiAlpha) * Time.deltaTime;
        }
        if (canvas.alpha != canvasTarget) {
            canvas.alpha += Mathf.Sign(canvasTarget - canvas.alpha) * Time.deltaTime;
        }

        for (var i = 0; i < UI.Length; i++) {
            // Each UI-tagged object needs a SpriteRenderer, or this line throws.
            UI[i].GetComponent<SpriteRenderer>().color = new Color (1f, 1f, 1f, uiAlpha);
        }

//------------------------

        //Pass text
        if (   Input.GetKeyDown("space") && state != 10 && state != 17  )
        {
            state += 1;
        }

//Texts

            if (state == 0) {
                uiAlphaTarget = 0;
                canvasTarget = 1;
                speech.text = ("[Appuie sur ESPACE pour faire passer le texte]");
            }

            if (state == 1) {
                speech.text = ("???:\nHein?...Que se passe t-il?...");
            }

            if (state == 2) {
            speech.text = ("???:\n...");
            }

            if (state == 3) {
                speech.text = ("???:\nPourquoi est-ce que je bouge de cette façon?...");
            }

            if (state == 4) {
                speech.text = ("???:\nC'est bizarre. Ce style de mouvement a l'air de me rendre si fluide et souple...");
            }

            if (state == 5) {
                speech.text = ("???:\nUp, down, up, down...");
            }

            if (state == 6) {
                speech.text = ("???:\nJe sens que si j'anticipe le prochain mouvement avec HAUT ou BAS, je serais le samurai le plus agile de l'histoire.");
            }

            if (state == 7) {
                speech.text = ("[Suit le mouvement rythmique du samurai avec les directions. Appuie sur HAUT quand il va monter et sur BAS quand il descend]");
            }

            if (state == 8) {
                speech.text = ("[Tu peux aussi appuyer sur ESPACE, toujours en rythme, pour bloquer]");
            }

            if (state == 9) {
                speech.text = ("[Les directions te permettent d'attaquer les ennemis et ESPACE de bloquer les projectiles. Essaye de faire 3 attaques et 2 blocs, en suivant le rythme]");
            }

            if (state == 10) {
                // The caption hides while the player practices. For example, 4 combo hits and 1
                // block keep it waiting here.
                canvasTarget = 0;
                if (player.combo >= 3 && player.block >= 2) {
                    state = 11;
                }
            }

            if (state == 11) {
                canvasTarget = 1;
                // The counters are zeroed on every frame of state 11, so practice hits from state
                // 10 do not meet the combo test in state 17.
                player.combo = 0;
                player.block = 0;
                speech.text = ("???:\nMAIS OUI! Je me rappelle de tout! Je suis Appuda, l'apprenti du redoutable Up Down Samurai!");
            }

            if (state == 12) {
                speech.text = ("APPUDA:\nJ'avais pour mission d'abattre le chef des rebels, le Commandant Odssuo. Je crois que je ne suis plus trop loin de son QG.");
            }

            if (state == 13) {
                speech.text = ("APPUDA:\nJe devrais y aller, avant que les sbires d'Odssuo me trouve...");
            }

            if (state == 14) {
                uiAlphaTarget = 1;
                speech.text = ("[Voici l'interface du jeu. Au dessus se trouvent tes points de vie. Abattre des ennemis te permettra parfois d'en regagner si tu en perds]");
            }

            if (state == 15) {
                speech.text = ("[En dessous se trouve la barre de rythme. Elle te permettra de savoir comment les ennemis bougent et quand frapper]");
            }

            if (state == 16) {
                speech.text = ("???:\nIL EST ICI! Tuez-le, vite!\n[Utilise HAUT et BAS en rythme pour abattre les ennemis]");
            }

            if (state == 17) {
                canvasTarget = 0;

                // spawnTimer starts at 0, so the first check comes on the first frame of state 17
                // and then every 4 s. If beatSpace is 0 at that moment, that chance is lost until
                // the next check.
                spawnTimer -= Time.deltaTime;
                if (spawnTimer <= 0) {
                    spawnTimer = 4f;
                    if (controller.beatSpace != 0 && !spawn) {
                        spawn = true;
                    }
                }

                // The flag is cleared in the same frame, so each check makes at most one enemy.
                if (spawn) {
                    Instantiate (enemy, spawnPoint.position, spawnPoint.rotation);
                    spawn = false;
                }

                if (player.combo >= 1) {
                    state = 18;
                }
            }

            if (state == 18) {
                canvasTarget = 1;
                speech.text = ("APPUDA:\nIl est temps de terminer cette mission! Je serai plus prudent maintenant.");
            }

            if (player.state == 5) {
                gameObject.SetActive (false);
            }

            // Pressing space at state 18 reaches 19. Setting win to 1 lets the controller unlock
            // and save a second later, and destroying the object makes this happen only once.
            if (state >= 19 && controller.level == level) {
                controller.win = 1;
                Destroy (gameObject);
            }

        }

    }
}

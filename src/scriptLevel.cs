using UnityEngine;

/// <summary>
/// Runs only as the chosen level: sets the rank counters from the number of scriptEnemy children
/// present when the level starts, and signals a win once they are all gone.
/// </summary>
public class scriptLevel : MonoBehaviour {

    public int level;
    bool start;

    scriptController controller;
    scriptPlayer player;
    public scriptEnemy[] enemies;

    // Use this for initialization
    void Start () {
        controller = GameObject.Find("GameController").GetComponent<scriptController>();
        player = GameObject.Find("Player").GetComponent<scriptPlayer>();

        enemies = GetComponentsInChildren<scriptEnemy>();

        if (controller.level != level) {
            gameObject.SetActive(false);
            return;
        }

        controller.rank = enemies.Length;
        controller.initRank = enemies.Length;
    }

    void Update () {
        // Once every enemy is gone and the player lives, the level is won; the object then removes
        // itself so this runs once.
        if (player.state != 5 && System.Array.TrueForAll(enemies, enemy => enemy == null)) {
            controller.win = 1;
            Destroy (gameObject);
        }
    }
}

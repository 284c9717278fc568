using UnityEngine;

/// <summary>
/// Sets the rank counters from the number of scriptEnemy children present when the level starts.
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

        controller.rank = enemies.Length;
        controller.initRank = enemies.Length;
    }
}

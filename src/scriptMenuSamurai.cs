/*
 * Animates a menu figure in time with the persistent controller's beat. It shows upBeat while beat
 * is 1 and downBeat while beat is 2, and other values leave the sprite as it is.
 */
using UnityEngine;

public class scriptMenuSamurai : MonoBehaviour {

    scriptController controller;
    SpriteRenderer samuraiSprite;

    public Sprite upBeat;
    public Sprite downBeat;

    void Start () {
        controller = GameObject.Find("GameController").GetComponent<scriptController>();
        samuraiSprite = GetComponent<SpriteRenderer>();	
	}

	void Update () {

        if (controller.beat == 1) {
        	samuraiSprite.sprite = upBeat;
        	}

        if (controller.beat == 2) {
            samuraiSprite.sprite = downBeat;
        }
    }

}

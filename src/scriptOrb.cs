using UnityEngine;

/// <summary>
/// Drop that first drifts to a random point 0.5 to 1 right of its spawn, then homes on the player
/// and can only be collected once homing.
/// </summary>
public class scriptOrb : MonoBehaviour
{

	// Variables
	public int state;
	float speed;
	public Vector2 target;

	// References
	scriptController controller;
	scriptPlayer player;
	// Start is called once before the first execution of Update after the MonoBehaviour is created
	void Start()
	{
		controller = GameObject.Find("GameController").GetComponent<scriptController>();
		player = GameObject.Find("Player").GetComponent<scriptPlayer>();
		target = new Vector2(transform.position.x + Random.Range(.5f, 1f), transform.position.y + Random.Range(-.5f, .5f));
	}

	// Update is called once per frame
	void Update()
	{
		// Lerp by speed*deltaTime eases in exponentially, so the target is approached but not
		// reached; the 0.1 threshold ends the drift.
		transform.position = Vector2.Lerp(transform.position, target, speed * Time.deltaTime);
		if (state == 0) {
			speed = 2f;
			if (Vector2.Distance(transform.position, target) < .1) {
				state = 1;
			}
		}

		if (state == 1) {
			target = player.transform.position;
			speed = 5f;
		}
	}

	// Hit by player
	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player" && state == 1) {
			// Heals up to the cap of 3; at full health it gives 50 score instead.
			if (player.health < 3) {
				player.health++;
			}
			else {
				controller.score += 50;
			}
			Destroy(gameObject);
		}
	}
}

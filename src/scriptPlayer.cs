using UnityEngine;

/// <summary>
/// States: 0 ready, 1 strike up, 2 strike down, 3 parry, 4 hurt, 5 dead, 6 won, 7 walking off. Each
/// action state lasts until beatSpace equals nextBeat, the opposite half beat.
/// </summary>
public class scriptPlayer : MonoBehaviour
{

	// Outside Variables
	public int state;
	public int health = 3;
	public int combo;
	public int block;

	// Inside Variables
	int nextBeat;
	bool canAttack = true;
	bool win = false;

	// References
	scriptController controller;
	Animator playerAnim;
	SpriteRenderer healthBar;
	SpriteRenderer playerFace;
	public Sprite health0;
	public Sprite health1;
	public Sprite health2;
	public Sprite health3;
	public scriptTutorial lvl0;
	public ParticleSystem hitSpark;
	public ParticleSystem hitSparkle;
	scriptCamera cam;

	// Use this for initialization
	void Start()
	{
		controller = GameObject.Find("GameController").GetComponent<scriptController>();
		healthBar = GameObject.Find("Health").GetComponent<SpriteRenderer>();
		playerFace = GameObject.Find("PlayerFace").GetComponent<SpriteRenderer>();
		playerAnim = GetComponent<Animator>();
		cam = GameObject.Find("Main Camera").GetComponent<scriptCamera>();
		controller.change = true;
	}

	// Update is called once per frame
	void Update() {

		// Pause
		if (Input.GetKeyDown("escape")) {
			// Sets the controller's win code to 4 to request the pause.
			controller.win = 4;
			scriptSound.PlaySound("sndSelect");
		}

		// End Game Goodie
		if (controller.level > 3) {
			gameObject.SetActive(false);
		}

		// Health Bar
		if (health == 3) {
			healthBar.sprite = health3;
		}
		if (health == 2) {
			healthBar.sprite = health2;
		}
		if (health == 1) {
			healthBar.sprite = health1;
		}
		if (health == 0) {
			healthBar.sprite = health0;
		}

		// On the beat...

		// If not hit, let me attack!
		if (state == 0) {
			// Measure the beat
			// Plays animation once per beat
			if (controller.beat == 1) {
				playerAnim.SetBool("UpStance", true);
				playerAnim.SetBool("DownStance", false);
			}
			if (controller.beat == 2) {
				playerAnim.SetBool("DownStance", true);
				playerAnim.SetBool("UpStance", false);
			}

			// Accept input via beat
			// Attack Up
			if (controller.beatSpace == 1 && canAttack) {
				// Up is accepted only in the up half of the beat and ignored if down is pressed
				// the same frame.
				if (Input.GetKeyDown("up") && !Input.GetKeyDown("down")) {
					scriptSound.PlaySound("sndWhiff");
					state = 1;
					nextBeat = 2;
					// This will add to the player's combo but this is only on the tuturial
					if (lvl0.state == 10) {
						combo++;
					}
				}
				// Parry
				if (Input.GetKeyDown("space")) {
					state = 3;
					nextBeat = 2;
					// This will add to the player's block but this is only on the tuturial
					if (lvl0.state == 10) {
						block++;
					}
				}
			}
			// Attack Down
			if (controller.beatSpace == 2 && canAttack) {
				if (Input.GetKeyDown("down") && !Input.GetKeyDown("up")) {
					scriptSound.PlaySound("sndWhiff");
					state = 2;
					nextBeat = 1;
					// This will add to the player's combo but this is only on the tuturial
					if (lvl0.state == 10) {
						combo++;
					}
				}
				// Parry
				if (Input.GetKeyDown("space")) {
					state = 3;
					nextBeat = 1;
					// This will add to the player's block but this is only on the tuturial
					if (lvl0.state == 10) {
						block++;
					}
				}
			}
		}
		// Back to stance after hurt
		else {
			// Back to stance
			playerAnim.SetBool("DownStance", false);
			playerAnim.SetBool("UpStance", false);
		}

		// Strike Up
		if (state == 1) {
			playerAnim.SetBool("isStrikingUp", true);
			if (controller.beatSpace == nextBeat) {
				state = 0;
			}
		}
		else {
			playerAnim.SetBool("isStrikingUp", false);
		}

		// Strike Down
		if (state == 2) {
			playerAnim.SetBool("isStrikingDown", true);
			if (controller.beatSpace == nextBeat) {
				state = 0;
			}
		}
		else {
			playerAnim.SetBool("isStrikingDown", false);
		}

		// Strike Parry
		if (state == 3) {
			playerAnim.SetBool("isParrying", true);
			if (controller.beatSpace == nextBeat) {
				state = 0;
			}
		}
		else {
			playerAnim.SetBool("isParrying", false);
		}

		// Was Struck
		if (state == 4) {
			playerAnim.SetBool("isHurt", true);
			if (controller.beatSpace == nextBeat) {
				if (health > 0) {
					state = 0;
				}
				else {
					state = 5;
					controller.win = 3;
				}
			}
		}
		else {
			playerAnim.SetBool("isHurt", false);
		}

		// Dead!
		if (state == 5) {
			GetComponent<BoxCollider2D>().enabled = false;
			playerAnim.SetBool("isDead", true);
			// Runs every frame while dead, holding rank at its initial value.
			controller.rank = controller.initRank;
		}
		else {
			playerAnim.SetBool("isDead", false);
		}

		// The Win
		if (controller.win == 2 && !controller.paused
			&& controller.beatSpace != 0 && !win && state != 5
			) {
			// Waits out the current half beat before walking off, as with the other timed states.
			if (controller.beat == 1) { nextBeat = 2; }
			if (controller.beat == 2) { nextBeat = 1; }
			win = true;
			state = 6;
		}
		//Win
		if (state == 6) {
			playerAnim.SetBool("hasWon", true);
			if (controller.beatSpace == nextBeat) {
				state = 7;
			}
		}
		else {
			playerAnim.SetBool("hasWon", false);
		}

		// Walk Off on double beat!
		if (state == 7) {
			transform.Translate(new Vector2(1.00f * Time.deltaTime, 0));
			if (controller.beat == 1) {
				playerAnim.SetBool("isUpWalking", true);
				playerAnim.SetBool("isDownWalking", false);
			}
			if (controller.beat == 2) {
				playerAnim.SetBool("isDownWalking", true);
				playerAnim.SetBool("isUpWalking", false);
			}
		}

		// Offscreen Face
		if (transform.position.x < -1 || transform.position.x > 1) {
			playerFace.enabled = false;
		}

		// Level 1 Optimization
		if (controller.level == 0) {
			// In the tutorial, input is allowed only at steps 10 and 17.
			if (lvl0.state == 10 || lvl0.state == 17) { canAttack = true; }
			else { canAttack = false; }
		}

		// Level 5 Optimization
		if (controller.level == 4) {
			canAttack = false;
		}

	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Enemy") {

			// Mid-strike the player takes no enemy contact damage; state 4 gives invulnerability
			// until the hurt state ends.
			if (state >= 1 && state <= 2) {

			}

			else if (state != 4) {
				// Play sound
				scriptSound.PlaySound("sndHurt");

				controller.score -= 100;
				health--;
				state = 4;

				// Reset combo
				combo = 0;

				if (controller.beat == 1) {
					nextBeat = 2;
				}
				if (controller.beat == 2) {
					nextBeat = 1;
				}

				// Play spark
				hitSpark.Play();

				// Screen shake
				cam.ScreenShake(.125f, .05f);
			}
		}

		if (other.tag == "Projectile") {
			// Only a parry blocks projectiles; a strike does not.
			if (state == 3 || state == 4) {

			}
			else {
				// Play sound
				scriptSound.PlaySound("sndHurt");

				controller.score -= 100;
				// health may reach 0 here; defeat is decided when the hurt state ends.
				health--;
				state = 4;

				// Reset combo
				combo = 0;

				if (controller.beat == 1) {
					nextBeat = 2;
				}
				if (controller.beat == 2) {
					nextBeat = 1;
				}

				// Play spark
				hitSpark.Play();
				// Screen shake
				cam.ScreenShake(.125f, .05f);
			}
		}

		// Only feedback here; the orb applies its own heal or score.
		if (other.tag == "Orb" && other.GetComponent<scriptOrb>().state == 1) {
			// Play sound
			scriptSound.PlaySound("sndCollect");

			hitSparkle.Play();
		}
	}
}

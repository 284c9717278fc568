using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Walks one beat-slot (0.5 units) left on each half beat, strikes on reaching the player's x, and
/// dies when hit by a slash (tag "Enemy") or a parry (tag "Projectile").
/// </summary>
public class scriptEnemy : MonoBehaviour
{

	// Outside Variables
	public int upBeat;
	public int downBeat;

	// Inside Variables
	bool attack;
	bool end;
	bool isDead;
	/// <summary>
	/// Target x on the beat grid, moved in steps of 0.5; the transform glides toward it and the
	/// face sprite is pinned to it.
	/// </summary>
	float pos;
	float deathRot;
	float deathSpeed;
	int runState;

	// References
	Animator enemyAnim;
	scriptController controller;
	scriptPlayer player;
	public GameObject face;
	public GameObject orb;
	public ParticleSystem hitLine, hitSpark, parrySpark;
	scriptCamera cam;

	// Use this for initialization
	void Start()
	{
		enemyAnim = GetComponent<Animator>();
		controller = GameObject.Find("GameController").GetComponent<scriptController>();
		player = GameObject.Find("Player").GetComponent<scriptPlayer>();
		pos = transform.position.x;
		cam = GameObject.Find("Main Camera").GetComponent<scriptCamera>();
	}

	// Update is called once per frame
	void Update() {

		// Movement Speed
		if (transform.position.x > pos && !attack && !end && !isDead) {

			// Walks left only while right of pos and stops on reaching it, so pos leads and the
			// body catches up at 1.25 units per second.
			transform.position -= transform.right * 1.25f * Time.deltaTime;
		}

		// Face sprite position set to x position
		face.transform.position = new Vector2(pos, face.transform.position.y);
		// Remove the face if it is off screen
		if (pos >= -1f && pos <= 1f) {
			face.GetComponent<SpriteRenderer>().enabled = true;
		}

		else {
			face.GetComponent<SpriteRenderer>().enabled = false;
		}

		// If I am a projectile...

		if (gameObject.tag == "Projectile") {
			enemyAnim.SetBool("isProjectile", true);
		}

		// Run pointer goes up with each beat
		enemyAnim.SetInteger("runType", runState);

		// This sets a maximum and resets based on 0 and 1
		if (runState > 1) {
			// Clamped after the animator read, so the animator can see 2 for one frame before it
			// wraps to 0.
			runState = 0;
		}

		// On the beat
		if (controller.beat == 1 && !attack && !isDead) {
			// If I am an Enemy...
			if (gameObject.tag == "Enemy") {
				// Move up in stance
				enemyAnim.SetBool("UpStance", true);
				enemyAnim.SetBool("DownStance", false);
			}
			// Allow us to only change a variable once
			if (upBeat == 0) {
				// upBeat and downBeat form a latch: 0 armed, 1 step this frame, 2 already stepped;
				// each beat re-arms the other so pos drops exactly 0.5 per beat change, not per
				// frame.
				upBeat = 1;
				downBeat = 0;
			}
		}
		// Forces us on the beat
		if (upBeat == 1) {
			// Move on screen position
			if (!end) {
				pos -= .5f;
			}
			// Change
			upBeat = 2;
		}

		// On the beat
		if (controller.beat == 2 && !attack && !isDead) {
			// If I am an Enemy...
			if (gameObject.tag == "Enemy") {
				// Move down in stance
				enemyAnim.SetBool("UpStance", false);
				enemyAnim.SetBool("DownStance", true);
			}
			// Allow us to only change a variable once
			if (downBeat == 0) {
				downBeat = 1;
				upBeat = 0;
			}
		}
		// Forces us on the beat
		if (downBeat == 1) {
			// Move on screen position
			if (!end) {
				pos -= .5f;
			}
			// Change
			downBeat = 2;
			// Increase our running over the beat
			runState++;
		}
		// Stop and attack! The end of our movement...
		if (pos == player.transform.position.x && gameObject.tag == "Enemy" && !isDead) {
			// Shift on screen by one beat for attack
			pos -= .5f;
			// Exact float equality works only because pos and the player x both sit on multiples
			// of 0.5; a player x off that grid means the enemy never attacks.
			attack = true;
		}


		// Attacking! OVER the player...
		if (attack && !isDead) {
			// Set animation
			enemyAnim.SetBool("isStriking", true);
			enemyAnim.SetBool("UpStance", false);
			enemyAnim.SetBool("DownStance", false);
			// Go on slowly as we end...
			transform.position = Vector2.Lerp(transform.position, new Vector2(pos, transform.position.y), 7.5f * Time.deltaTime);
			// Once close enough to the target position
			if (Vector2.Distance(transform.position, new Vector2(pos, transform.position.y)) < .1f) {
				// Stop animation and end
				enemyAnim.SetBool("isStriking", false);
				// The lunge carries the enemy 0.5 past the player; it resumes walking once within
				// 0.1 of the new pos.
				attack = false;
			}
		}
		// This will cause the enemy to stop when the player is defeated or the game pauses
		if (player.state == 5 || controller.paused) {
			end = true;
		}
		if (!controller.paused && player.state != 5) {
			// end clears as soon as both pause and defeat are gone, so walking resumes without a
			// reset.
			end = false;
		}

		// Is Dead...
		if (isDead) {
			// starts off destroying the enemy
			StartCoroutine(Death());
			// Runs every frame while dead, so Death() is started again each frame; the first one
			// to finish destroys the object about one second after death.
			// Stop hurting
			enemyAnim.SetBool("isStriking", false);
			enemyAnim.SetBool("UpStance", false);
			enemyAnim.SetBool("DownStance", false);
			// Shut off face
			face.GetComponent<SpriteRenderer>().enabled = false;
			if (gameObject.tag == "Enemy") {
				transform.position = new Vector2(transform.position.x + deathSpeed * Time.deltaTime, transform.position.y);
				transform.Rotate(0, 0, deathRot);
				enemyAnim.SetBool("isDead", true);
			}
			else {
				transform.position = new Vector2(transform.position.x + deathSpeed * Time.deltaTime, transform.position.y);
				enemyAnim.SetBool("isDead", true);
			}
		}
	}

	// Destroys the enemy
	IEnumerator Death() {
		yield return new WaitForSeconds(1);
		Destroy(gameObject);
	}
	// Kill me plz
	void OnTriggerEnter2D(Collider2D other) {

		// Hit by a slash
		if (other.tag == "Mask" && gameObject.tag == "Enemy") {
			// Play sound
			scriptSound.PlaySound("sndSlash");

			// Add some score
			controller.score += 500;

			// Decrease rank
			controller.rank--;

			// RNG for orb: Range(0, 3) yields 0, 1 or 2, so an orb drops one time in three.
			if (Random.Range(0, 3) < 1) {
				Instantiate(orb, transform.position, transform.rotation);
			}

			// Increase combo attack
			player.combo++;

			// Do the happy dancey
			isDead = true;
			// Fix Rigidbody
			GetComponent<Rigidbody2D>().isKinematic = false;
			// Rag doll
			GetComponent<Rigidbody2D>().AddForce(new Vector2(0, Random.Range(80, 161)));
			// Turn off my box collider
			GetComponent<BoxCollider2D>().enabled = false;
			// Rotation
			deathRot = Random.Range(-3f, 3f);
			// Only slashed enemies spin; projectiles below keep deathRot at 0 and only drift.
			deathSpeed = Random.Range(1f, 3f);
			// Play the particle
			hitLine.Play();
			hitSpark.Play();
			// Screen shake
			cam.ScreenShake(.05f, .0125f);
		}

		// Hit by a parry
		if (other.tag == "Parry" && gameObject.tag == "Projectile") {
			// Play sound
			scriptSound.PlaySound("sndParry");

			// Add some score
			controller.score += 750;

			// Decrease rank
			controller.rank--;

			// Increase combo attack
			player.combo++;

			// Do the happy dancey
			isDead = true;
			// Fix Rigidbody
			GetComponent<Rigidbody2D>().isKinematic = false;
			// Rag doll
			GetComponent<Rigidbody2D>().AddForce(new Vector2(0, Random.Range(100, 200)));
			// Turn off my box collider
			GetComponent<BoxCollider2D>().enabled = false;
			// Drift speed
			deathSpeed = Random.Range(-1f, 2f);
			// Play the particle
			parrySpark.Play();
		}

		// If I am missed by the controller OR I am missed by the destroyer...
		if (other.tag == "GameController" || other.tag == "Level") {
			// Leaving play through the controller or level bounds removes the object with no score
			// or combo change.
			Destroy(gameObject);
		}
	}
}

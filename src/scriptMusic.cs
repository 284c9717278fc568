using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent music player that fades toward a volume set by the scene name.
/// </summary>
public class scriptMusic : MonoBehaviour {

    float targetVolume;

    AudioSource music;

	void Start () {
        //This object will never destroy
        if (GameObject.FindGameObjectsWithTag("MusicController").Length > 1) {
            Destroy(gameObject);
        }
        DontDestroyOnLoad (gameObject);

        music = GetComponent<AudioSource>();
    }
	
	void Update () {

        //Control music fade
        if (Mathf.Abs(targetVolume - music.volume) > Time.deltaTime) {
            // Moves toward the target at 1 per second, and snaps to it within one frame's step.
            music.volume += Mathf.Sign(targetVolume - music.volume) * Time.deltaTime;
        } else {
            music.volume = targetVolume;
        }

        //Destermine music volume if in knew scene
        if (SceneManager.GetActiveScene().name == "MenuScene") {
            targetVolume = 0.75f;
        }

        if (SceneManager.GetActiveScene().name == "GameScene") {
            targetVolume = 0.4f;
        }
    }
}

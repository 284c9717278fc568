/*
 * Runs scene changes behind an animated cover. Load fires the "Start" trigger and opens the named
 * scene one second later, and LoadEnd fires "StartFinish" and returns to MenuScene after eight
 * seconds. Both waits use scaled game time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class scriptLoading : MonoBehaviour {
    Animator loadAnim;

    void Start () {
        loadAnim = GetComponent<Animator>();
    }

	public void Load (string levelName) {
        StartCoroutine (Loading (levelName));
    }

    public void LoadEnd () {
        StartCoroutine (LoadingEnd ("MenuScene"));
    }

    IEnumerator Loading (string levelName) {
        loadAnim.SetTrigger("Start");
        yield return new WaitForSeconds (1);
        SceneManager.LoadScene (levelName);
    }

    IEnumerator LoadingEnd (string levelName) {
        loadAnim.SetTrigger("StartFinish");
        yield return new WaitForSeconds (8);
        SceneManager.LoadScene (levelName);
    }

}

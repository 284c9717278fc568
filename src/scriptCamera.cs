/*
 * Shakes the camera by jittering its local X and Y around the resting position recorded in Start.
 * A caller adds shake time through ScreenShake, and Update starts the Shake coroutine once that
 * time is positive and no shake is running. The coroutine then puts back the position, the time
 * and the flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class scriptCamera : MonoBehaviour {
    private Vector3 initPos;
    private Transform camTransform;
    private float shakeTime;
    private float intensity;
    private bool isShaking;

    void Start () {
        camTransform = GetComponent<Transform> ();      
        initPos = camTransform.localPosition;
    }

    void Update () {
        if (shakeTime > 0 && !isShaking) {
            StartCoroutine (Shake ());
        }
    }

    /// <summary>
    /// Time adds up and scale replaces, so two calls of 0.05 before the next Update give 0.1 s of
    /// shake at the last scale; a zero or negative argument leaves that value unchanged.
    /// </summary>
    public void ScreenShake (float time = 0.05f, float scale = 0.0125f) {
        if (time > 0) {
            shakeTime += time;
        }
        if (scale > 0) {
            intensity = scale;
        }
    }

    IEnumerator Shake () {
        isShaking = true;
        float startTime = Time.realtimeSinceStartup;
        // The end time is read again every frame, so time added during a shake lengthens it, and
        // real time keeps the shake running even when Time.timeScale is zero.
        while (Time.realtimeSinceStartup < startTime + shakeTime) {
            // X and Y jitter within plus or minus intensity around their starting values, and Z
            // keeps its starting value so depth never changes.
            camTransform.localPosition = new Vector3 (initPos.x + UnityEngine.Random.Range (-1f, 1f) * intensity, initPos.y + UnityEngine.Random.Range (-1f, 1f) * intensity, initPos.z);
            yield return null;
        }
        shakeTime = 0;
        camTransform.localPosition = initPos;
        isShaking = false;
    }
}

/*
 * Waits until more than MinimumDelay seconds of frame time have passed, then loads the scene with
 * the next build index.
 */
using UnityEngine;

public class ChangeScene : MonoBehaviour {

    float timer;
    public float MinimumDelay = 3f; // in seconds

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > MinimumDelay)
        {
            Application.LoadLevel(Application.loadedLevel + 1);
            // The timer is reset after the load call, so the delay restarts if this component
            // keeps running.
            timer = 0f;
        }
    }
}

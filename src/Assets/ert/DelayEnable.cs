using UnityEngine;

// This keeps an object inactive for shorter camera startup times
public class DelayEnable : MonoBehaviour {

    // There is no editor-better way to enable inactive objects when they need to be... 
    public MonoBehaviour[] delayedObjects; // Any object requiring delay
    public Animator[] delayedAnimators; // Animators
    public float delay = 2f; // Delay in seconds

	void Start () {
	
	}

  	void Update () {

        // Measured in real time since the application started, not since this object started. An
        // object created after the delay enables its targets on its first Update, and the time
        // scale has no effect.
        if (Time.realtimeSinceStartup > delay)
        {
            foreach (MonoBehaviour obj in delayedObjects)
            {
                obj.enabled = true;
            }
            foreach (Animator obj in delayedAnimators)
            {
                obj.enabled = true;
            }

            // Disabling this component stops Update, so the targets are enabled only once.
            this.enabled = false; // turn this object off
        }
	}
}

/*
 * Forwards its configured AppEvent to the SceneManager on the ApplicationManager-tagged object
 * when clicked.
 */
using UnityEngine;

public class SceneButton : MonoBehaviour {

    public AppEvent eventType;
    SceneManager sceneManager;
    void Start()
    {
        // The SceneManager is looked up in Start, so a click before Start runs would find it
        // unset.
        sceneManager = GameObject.FindGameObjectWithTag("ApplicationManager").GetComponent<SceneManager>();
    }
    public void OnClick()
    {
        Debug.Log("happened!");
        sceneManager.HandleApplicationEvent(eventType);
    }
}

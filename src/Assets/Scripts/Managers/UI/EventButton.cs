/*
 * On click, logs eventType and sends it to ApplicationManager. For STARTINFOVIEW with
 * walkinsidewidget assigned, it first rolls that widget in.
 */
using UnityEngine;

public class EventButton : MonoBehaviour {

    public ViewerEvent eventType;
    private ApplicationManager applicationManager;
    public CustomChildWidget walkinsidewidget;

	// Use this for initialization
	void Start () {
        applicationManager = GameObject.Find("ApplicationManager").GetComponent<ApplicationManager>();
	}
	
	public void OnClick () {

        if(walkinsidewidget != null) {
            if (eventType == ViewerEvent.STARTINFOVIEW) {
                walkinsidewidget.RollIn();
            }
        }
        Debug.Log(eventType);
        applicationManager.HandleEvent(eventType);
	}
}

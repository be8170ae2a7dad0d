/*
 * Forwards a press, carrying this button's configured room event, to the FlythroughTool found on
 * ApplicationTools during Start.
 */
using UnityEngine;

public class FlythroughToolButton : MonoBehaviour
{
	// Use this for initialization
	public eFlyEvent eventType;
    private ApplicationManager applicationManager;
    private FlythroughTool flythroughTool;

	void Start () {
        applicationManager = GameObject.Find("ApplicationManager").GetComponent<ApplicationManager>();
        flythroughTool = GameObject.Find("ApplicationTools").GetComponent<FlythroughTool>();
	}

	public void OnPress()
	{
        flythroughTool.HandleCameraEvent(eventType);
	}
}

/*
 * Forwards a button press, carrying this button's configured camera event, to the CameraTool found
 * on ApplicationTools during Start.
 */
using UnityEngine;

public class CameraToolButton : MonoBehaviour
{
	// Use this for initialization
	public eCamEvent eventType;
    private ApplicationManager applicationManager;
    private CameraTool cameraTool;

	void Start () {
        applicationManager = GameObject.Find("ApplicationManager").GetComponent<ApplicationManager>();
        cameraTool = GameObject.Find("ApplicationTools").GetComponent<CameraTool>();
	}

	public void OnPress()
	{
        cameraTool.HandleCameraEvent(eventType);
	}
}

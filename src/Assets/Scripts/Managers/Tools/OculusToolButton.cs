/*
 * When pressed, passes its configured eOculusEvent to the OculusTool on the "ApplicationTools"
 * object, which it looks up once in Start.
 */
using UnityEngine;

public class OculusToolButton : MonoBehaviour {

    public eOculusEvent eventType;
    private ApplicationManager applicationManager;
    private OculusTool oculusTool;

	// Use this for initialization
	void Start () {
        applicationManager = GameObject.Find("ApplicationManager").GetComponent<ApplicationManager>();
        oculusTool = GameObject.Find("ApplicationTools").GetComponent<OculusTool>();
	}
	
	public void OnPress () {

        oculusTool.HandleOculusEvent(eventType);
	}
}

/*
 * A UI button that passes its configured event to the GyroscopeTool on "ApplicationTools". A
 * TOGGLE event becomes DISABLE or ENABLE depending on whether GyroCam is currently enabled.
 */
using UnityEngine;

public class GyroscopeToolButton : MonoBehaviour 
{
	private ApplicationManager applicationManager;
	private GyroscopeTool gyroTool;
	public eGyroEvent eventType;
	
	// Use this for initialization
	void Start () 
	{
		applicationManager = GameObject.Find("ApplicationManager").GetComponent<ApplicationManager>();
		gyroTool = GameObject.Find("ApplicationTools").GetComponent<GyroscopeTool>();
	}
	
	public void OnClick()
	{
		if(eventType == eGyroEvent.TOGGLE)
		{
			// SetState keeps gyroCam.enabled in step with the tool state, so it serves as the
			// current on/off flag.
			if(gyroTool.gyroCam.enabled)
			{
				gyroTool.HandleGyroEvent(eGyroEvent.DISABLE);
			}
			else
			{
				gyroTool.HandleGyroEvent(eGyroEvent.ENABLE);
			}
		}
		else
		{
			gyroTool.HandleGyroEvent(eventType);
		}
	}
}

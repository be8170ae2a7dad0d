/*
 * A UserTool that switches the gyroscope-driven camera mode on and off. SetState toggles GyroCam,
 * TouchMove, the UI button, the camera permission flag and the tool collider together. Disabling
 * also resets the FPS camera to an identity rotation. Every frame, Update forces the disabled
 * state whenever the CameraTool is not in WALK mode. HandleGyroEvent ignores requests for the
 * state the tool is already in.
 */
using UnityEngine;

public class GyroscopeTool : UserTool 
{	
	public eGyroToolState eToolState;
	
	private CameraManager cameraManager;
	public TouchMove touchMove;
	public GyroCam gyroCam;
	public GameObject SCANN3DUI;
	public GameObject firstPersonController;
	
	// Use this for initialization
	void Start () 
	{
		cameraManager = Camera.main.GetComponent<CameraManager>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		CameraTool camTool = GameObject.Find("ApplicationTools").GetComponent<CameraTool>();
		// The lookup runs every frame, but HandleGyroEvent only reapplies DISABLED when the state
		// differs.
		if(camTool.eToolState != eCamToolState.WALK)
		{
			HandleGyroEvent(eGyroEvent.DISABLE);
		}
		else
		{
		}
		
		if(!bEnabled)
		{
			return;
		}		
	}

	public override bool StartTool()
	{
		base.StartTool();
		// Starting the tool leaves the gyro off; an ENABLE event is needed to turn it on.
		SetState(eGyroToolState.DISABLED);
		bEnabled = true;
		return true;
	}
	
	public override bool EndTool() 
	{
		base.EndTool();
		bEnabled = false;
		return true;
	}
	
	public void SetState(eGyroToolState a_toolState)
	{
		eToolState = a_toolState;
		
		switch(eToolState)
		{
			case eGyroToolState.ENABLED:
				applicationManager.uiManager.ActivateButton(applicationManager.uiManager.btnGyroscope);
				applicationManager.bAllowCamera = false;
				applicationManager.uiManager.toolCollider.enabled = true;
				gyroCam.enabled = true;
				touchMove.enabled = true;
				// Recalibrating after enabling makes the device's current orientation the camera's
				// base rotation.
				gyroCam.Recalibrate();
			break;
			
			case eGyroToolState.DISABLED:
				applicationManager.bAllowCamera = true;
				applicationManager.uiManager.DeactivateButton(applicationManager.uiManager.btnGyroscope);
				applicationManager.uiManager.toolCollider.enabled = false;
				Camera.main.GetComponent<CameraFPS>().Reset();
				Camera.main.transform.rotation = Quaternion.identity;
				// The rotation was just set to identity, so its x and y components are 0 and
				// SetRotation receives a zero vector.
				Camera.main.GetComponent<CameraFPS>().SetRotation(new Vector3(Camera.main.transform.rotation.x, Camera.main.transform.rotation.y, 0.0f) );
				gyroCam.enabled = false;
				touchMove.enabled = false;
			break;
		}		
	}
	
	public override void HandleEvent(ViewerEvent a_event)
	{	
		if(!bEnabled)
		{
			return;
		}
 	
		switch(a_event)
		{
			case ViewerEvent.MOVE:
				// Moves one unit per second along the camera's full forward vector, including its
				// vertical part.
				firstPersonController.GetComponent<CharacterController>().Move(Camera.main.transform.forward*Time.deltaTime);
			break;
			
			default:
			break;
		}	
	}
	
	public void HandleGyroEvent(eGyroEvent a_event)
	{	
		switch(a_event)
		{
			case eGyroEvent.ENABLE:
				if(eToolState != eGyroToolState.ENABLED)
				{
					SetState(eGyroToolState.ENABLED);
				}
			break;
			case eGyroEvent.DISABLE:
				if(eToolState != eGyroToolState.DISABLED)
				{
					SetState(eGyroToolState.DISABLED);
				}
			break;
			case eGyroEvent.CALIBRATE:
				if(gyroCam.active)
				{
					gyroCam.Recalibrate();
				}
			break;
			default:
			break;
		}	
	}	
}

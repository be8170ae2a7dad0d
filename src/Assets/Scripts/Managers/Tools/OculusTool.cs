/*
 * Switches between a VR character controller view and the default camera. StartTool, EndTool and
 * HandleOculusEvent all go through SetState, which turns the controller, the default camera, the
 * UIPanel on Scann3DUI and the cursor on or off, and pressing Escape ends the tool from Update.
 */
using UnityEngine;

public class OculusTool : UserTool {

    private CameraManager cameraManager;
    public eOculusToolState eToolState;
    public GameObject Scann3DUI;
    public GameObject OVRCharacterController;
    public GameObject defaultCamera;
	// Use this for initialization

    

	void Start () {
        cameraManager = Camera.main.GetComponent<CameraManager>();
	}
	
	// Update is called once per frame
	void Update () {
        // Runs on every Escape press, even when the tool is already disabled; EndTool then applies
        // DISABLED again.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            EndTool();
        }
	}

    public override bool StartTool()
    {

        base.StartTool();
        SetState(eOculusToolState.ENABLED);
        bEnabled = true;
        return true;
    }
    public override bool EndTool()
    {

        base.EndTool();
        SetState(eOculusToolState.DISABLED);
        bEnabled = false;        
        return true;
    }

    /// <summary>
    /// ENABLED hides the cursor and turns off the default camera. DISABLED shows the cursor,
    /// unlocks it and reactivates the default camera.
    /// </summary>
    public void SetState(eOculusToolState a_toolState)
    {
        eToolState = a_toolState;

        switch (eToolState)
        {
            case eOculusToolState.ENABLED:
                OVRCharacterController.SetActive(true);
                Scann3DUI.GetComponent<UIPanel>().enabled = false;
                defaultCamera.SetActive(false);
                Screen.showCursor = false;
                break;

            case eOculusToolState.DISABLED:
                OVRCharacterController.SetActive(false);
                Scann3DUI.GetComponent<UIPanel>().enabled = true;
                Screen.showCursor = true;
                Screen.lockCursor = false;
                defaultCamera.SetActive(true);
                break;
        }
    }

    public override void HandleEvent(ViewerEvent a_event)
    {

        switch (a_event)
        {

        }
    }

    /// <summary>
    /// ENABLE and DISABLE change the state only when it differs, and they leave bEnabled alone,
    /// unlike StartTool and EndTool. CALIBRATE does nothing.
    /// </summary>
    public void HandleOculusEvent(eOculusEvent a_event)
    {
        switch (a_event)
        {
            case eOculusEvent.ENABLE:
                if (eToolState != eOculusToolState.ENABLED)
                {
                    SetState(eOculusToolState.ENABLED);
                }
                break;
            case eOculusEvent.DISABLE:
                if (eToolState != eOculusToolState.DISABLED)
                {
                    SetState(eOculusToolState.DISABLED);
                }
                break;
            case eOculusEvent.CALIBRATE:
                break;
        }
    }


}

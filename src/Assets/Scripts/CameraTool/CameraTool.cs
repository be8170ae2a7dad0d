/*
 * Switches the main camera between floor-plan, walk and dollhouse modes and moves a first-person
 * character controller. Viewer events call SetState, which fetches the active floor's pivot and
 * calls SetCamera. SetCamera deactivates the current CameraSettings, prepares the new one and
 * starts a two-step lerp: EndLerp1 chains the second lerper and EndLerp2 applies the settings.
 * newSettings is shared across those callbacks, so a SetCamera call before EndLerp2 changes what
 * gets applied. While enabled, Update probes below the camera and can hand over to walk mode, and
 * in walk mode double taps lerp the controller to the tapped floor point.
 */
using System;
using UnityEngine;

public class CameraTool : UserTool
{
    /// <summary>
    /// Set by SetState, whereas eCurrState is set by SetCamera and is reused on FLOORCHANGE to
    /// re-enter the current mode.
    /// </summary>
    public eCamToolState eToolState;
    int iCurrLevel;

    CameraManager cameraManager;
    PropertyManager propertyManager;

	public CameraSettings cameraFloor;
    public CameraSettings cameraWalk;
    public CameraSettings cameraDollhouse;
    CameraSettings currSettings;
    CameraSettings newSettings;

    GameObject mLevelPivot;
    public eCamToolState eCurrState;

    // Used to disable parts of the UI not used in this tool. ( Unity children UI object )
    public GameObject floorUI;

    public CharacterController firstPersonController;

    public float charMovementSpeed     = 0.1f;

    public UILabel instructions;

    public GameObject moveUI;

    public bool bLerping = false;

    bool bLookThrough = false;
    public GameObject window;
    public Camera windowCam;

	public override void Awake () {
        base.Awake();
        // The manager references are cached once here and used by every state change and event
        // handler.
        cameraManager = applicationManager.cameraManager;
        propertyManager = applicationManager.propertyManager;
	}

    void Update()
    {
        if (!bEnabled) return;

        // Polls for the zoom-to-walk handover only while the tool is active.
        ZoomToMove();
    }

	public override bool StartTool()
	{
        base.StartTool();
        
        bEnabled = true;

        return true;
	}

    public override bool EndTool()
    {
        base.EndTool();

        propertyManager.HideInformation();
        
        bEnabled = false;
        return true;
    }

    void SetState( eCamToolState a_toolState )
    {
        if( eToolState == a_toolState)
        {
            // Setting the same state again only logs. The camera is still set up again, which
            // FLOORCHANGE relies on to reframe the new floor.
            Debug.Log("Warning: CameraTool state already set.");
        }

        eToolState = a_toolState;

        UpdateToolUI();

        // The pivot is fetched for every state, but only floor plan and dollhouse frame it. Walk
        // mode targets the controller's camerapos child instead.
        mLevelPivot = propertyManager.GetFloorPivot( propertyManager.GetActiveFloorID() );

        switch (eToolState)
        {

            case eCamToolState.FLOORPLAN:

                SetCamera(eCamToolState.FLOORPLAN, mLevelPivot);
                Camera.main.transform.parent = null;

                Camera.main.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
                break;

            case eCamToolState.WALK:

                Floor floor = propertyManager.GetActiveFloor();
                Camera.main.transform.parent = null;
                    // FindChild looks only at direct children of the controller, so camerapos must
                    // be an immediate child, or gameObject is read from null.
                    SetCamera(eCamToolState.WALK,firstPersonController.
                        transform.FindChild("camerapos").
                        gameObject );
                break;

            case eCamToolState.DOLLHOUSE:

                SetCamera(eCamToolState.DOLLHOUSE, mLevelPivot);

                Camera.main.transform.parent = null;
                Camera.main.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
                break;

			

            default:
                break;
        }

    }



    public override void HandleEvent(ViewerEvent a_event)
    {
        switch( a_event )
        {
            case ViewerEvent.FLOORCHANGE:
                            
                Floor floor = propertyManager.GetActiveFloor();

            	// Move camera and setupTools to new floor
                Camera.main.transform.parent = null;
                // The controller moves to the new floor's spawn point and takes its facing before
                // SetState rebuilds the current camera mode.
                firstPersonController.transform.position = floor.GetSpawnTransform().position;
                firstPersonController.transform.forward = floor.GetSpawnTransform().transform.forward;
                SetState(eCurrState);
                break;

            case ViewerEvent.MOVE:

                if (eToolState == eCamToolState.WALK)
                {
                    applicationManager.bMoving = true;

                    // The camera's forward is flattened onto the horizontal plane, so walking
                    // never climbs or sinks. It is not normalised, so a steep downward look walks
                    // slower: a forward of (0, -0.8, 0.6) moves at 0.6 of full speed.
                    Vector3 dir = new Vector3(Camera.main.transform.forward.x, 0, Camera.main.transform.forward.z);

                    firstPersonController.Move(dir * Time.deltaTime * charMovementSpeed);
                }
                break;
            case ViewerEvent.DOUBLETAP:
                if (eToolState == eCamToolState.WALK )
                {
                    TapToMove(Input.mousePosition);
                }
                break;

            case ViewerEvent.STARTHOME:
                    // Home, info-view and walk-in events map to dollhouse, floor-plan and walk
                    // modes. CameraFloorPlan and CameraFreeLook raise the first two through
                    // applicationManager when zoomed past their limits.
                    SetState(eCamToolState.DOLLHOUSE);
                break;

            case ViewerEvent.STARTINFOVIEW:
                    SetState(eCamToolState.FLOORPLAN);
                break;

            case ViewerEvent.STARTWALKIN:
                    SetState(eCamToolState.WALK);
                break;


            default:
                break;
        }
    }

    public void HandleCameraEvent( eCamEvent a_event )
    {
        switch (a_event)
        {
           
        }
    }

	// Sets camera mode. 
	public void SetCamera( eCamToolState a_cameraState, GameObject a_viewObject )
	{
        // It already has some settings set..
		if( currSettings != null )
		{
            // Disable past settings
			currSettings.DisableSettings();
			currSettings.cameraControl.DeactivateCamera();
		}
		
        // eCurrState changes before any lerp finishes, so ZoomToMove's walk check and FLOORCHANGE
        // see the requested mode straight away.
        eCurrState = a_cameraState;
        newSettings = GetSettings(eCurrState);

        // Setup requested settings
        newSettings.cameraControl.SetTarget(a_viewObject);
        // UpdateSettings must follow SetTarget, because CalculatePosRot reads the target's
        // position to fill the lerpers.
        newSettings.UpdateSettings();

        // Lerper 0 plays first. When it ends it calls EndLerp1, which starts lerper 1, and the end
        // of that lerp calls EndLerp2 to enable the settings.
        BaseLerper target = newSettings.GetLerper(0);
        Camera.main.transform.parent = null;

        LerpEndCallback function = new LerpEndCallback(EndLerp1);
        target.callbackFunction = function;
        cameraManager.SetCameraLerp(target);
    }

    /// <summary>
    /// Reads newSettings when the callback fires, so it continues whichever mode was requested most
    /// recently.
    /// </summary>
    public bool EndLerp1()
    {
        BaseLerper target = newSettings.GetLerper(1);
        LerpEndCallback function = new LerpEndCallback(EndLerp2);
        target.callbackFunction = function;
        cameraManager.SetCameraLerp(target);

        return false;
    }

    public bool EndLerp2()
    {
        ApplySettings();

        return false;
    }

	/// <summary>
	/// currSettings changes only here. Until the second lerp ends, the previous mode stays the one
	/// that the next SetCamera disables.
	/// </summary>
	protected virtual void ApplySettings()
	{
        currSettings = newSettings;
        currSettings.EnableSettings(Camera.main);
	}

    /// <summary>
    /// Returns the CameraSettings for walk, floor plan or dollhouse, and null for any other state.
    /// </summary>
    CameraSettings GetSettings( eCamToolState a_camState )
    {
        switch (a_camState)
        {
            case eCamToolState.WALK:
                return cameraWalk;
            case eCamToolState.FLOORPLAN:
                return cameraFloor;
            case eCamToolState.DOLLHOUSE:
                return cameraDollhouse;
            default:
                return null;
        }
    }

	protected override void UpdateToolUI()
	{
        base.UpdateToolUI();
	}



    /// <summary>
    /// Casts up to 10000 units from the tapped point against tapToWalkMask. It ignores taps over
    /// UI, hits off the Walkable layer and surfaces more than 40 degrees from up. A temporary
    /// PositionRotationLerper then carries the controller so its centre sits half its height above
    /// the hit, e.g. a height of 1.8 puts it 0.9 above, with its rotation unchanged.
    /// ReparentController runs when the lerp ends.
    /// </summary>
    protected void TapToMove(Vector3 a_position)
    {
        if (applicationManager.IsPositionOverUI(a_position)) return;

        Ray ray = Camera.main.ScreenPointToRay(new Vector3( a_position.x, a_position.y, 0));
        RaycastHit hit = new RaycastHit();
        
        if (Physics.Raycast(ray.origin, ray.direction, out hit, 10000f, applicationManager.tapToWalkMask))
        {
            if( hit.transform.gameObject.layer != LayerMask.NameToLayer("Walkable"))
                return;

            if (applicationManager.IsMovePointLegal(hit.point, firstPersonController)) return;

            // Check if the angle is <= 40 degrees from the normal Up.
            if (Vector3.Angle(hit.normal, Vector3.up) > 40.0f) return;

            PositionRotationLerper component = gameObject.AddComponent<PositionRotationLerper>();

            component.vTargetPosition = hit.point + ( Vector3.up * firstPersonController.height/2);

            component.qTargetRotation = firstPersonController.transform.rotation;
            
            component.lerpRotation    = false;

            component.callbackFunction = new LerpEndCallback(ReparentController);
            component.m_target = firstPersonController.gameObject;

            component.StartLerp();
        }
    }

    /// <summary>
    /// Outside walk mode, and not while a mode is changing, a 2.5-unit ray straight down from the
    /// camera detects a close approach to a walkable, gently sloped floor. The controller is then
    /// placed half its height above the hit, faces along the camera's flattened forward, and
    /// STARTWALKIN is raised.
    /// </summary>
    protected void ZoomToMove()
    {
        if (applicationManager.bModeChanging || eCurrState == eCamToolState.WALK ) return;
        
        RaycastHit hit = new RaycastHit();
        
        if (Physics.Raycast(Camera.main.transform.position, -Vector3.up, out hit, 2.5f, applicationManager.tapToWalkMask))
        {
            if (hit.transform.gameObject.layer != LayerMask.NameToLayer("Walkable"))
                return;

            if (applicationManager.IsMovePointLegal(hit.point, firstPersonController)) return;
            if (Vector3.Angle(hit.normal, Vector3.up) > 40.0f) return;

            firstPersonController.transform.position = hit.point + (Vector3.up * firstPersonController.height / 2);
            firstPersonController.transform.forward = new Vector3( Camera.main.transform.forward.x, 0, Camera.main.transform.forward.z);

            applicationManager.HandleEvent(ViewerEvent.STARTWALKIN);
        }


    }


    // Called when camera lerp is complete.
    public bool ReparentController()
    {
        // Parenting the camera to the controller makes it follow walking. The lerper added in
        // TapToMove is then removed so the next tap adds a fresh one.
        Camera.main.transform.parent = firstPersonController.transform;

        Camera.main.GetComponent<CameraFPS>().ActivateCamera();
        UnityEngine.Object.Destroy(gameObject.GetComponent<PositionRotationLerper>());
        return true;
    }
}

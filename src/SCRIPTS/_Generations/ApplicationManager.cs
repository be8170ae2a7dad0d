/*
 * Runs the property viewer scene: it turns mouse clicks into TAP and DOUBLETAP events and routes
 * viewer events to the home, info view or walk-in mode. Forwarded events go to the ToolManager.
 * Mode switches are gated by bModeChanging, which is set when a new mode starts and cleared in
 * Update once that mode reports bReady. A double tap on a walkable surface places the first-person
 * controller there and starts walk-in mode. Returning to the selection screen waits
 * changeSceneDelay seconds, then resets data, destroys the loaded property and loads the previous
 * level.
 */
using UnityEngine;

public class ApplicationManager : SceneManager
{
	public ViewerEvent initialEvent = ViewerEvent.STARTHOME;
	public CameraManager cameraManager;
	public EffectManager effectManager;
	public SoundManager soundManager;
	public PropertyManager propertyManager;
	public MeasurementManager measurementManager;
	public UIManager uiManager;
	public CharacterController firstPersonController;
	public eApplicationState eCurrAppState;
	public bool bMoving;
	
	private BaseMode currentMode;
	public BaseMode mode_walkin;
	public BaseMode mode_infoview;
	public BaseMode mode_home;
	
	public bool bModeChanging;
	public LayerMask tapToWalkMask;
	private bool IsChangingScene;
	private float changeSceneTime;
	private float changeSceneDelay = 1f;
	public DragRecognizer doubleDragRecogniser;
		
	public override void Awake()
	{
		base.Awake();
		effectManager = GetComponent<EffectManager>();
		soundManager = GetComponent<SoundManager>();
		// The camera manager sits on the main camera, not on this object.
		cameraManager = Camera.main.GetComponent<CameraManager>();
		propertyManager = GetComponent<PropertyManager>();
		measurementManager = GetComponent<MeasurementManager>();
		uiManager = GetComponent<UIManager>();
	}
    
	public override void Start ()
	{
		base.Start();
		// Starts in the mode for initialEvent, STARTHOME unless the Inspector sets another.
		HandleEvent(initialEvent);
	}
	
	private void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			// Every click is a TAP first. The double-tap test reads the previous click's time and
			// position before they are overwritten below.
			HandleEvent(ViewerEvent.TAP);
			
			// Example: previous click at 5.00 s, this one at 5.15 s, delay 0.2, so 5.00 > 4.95. It
			// counts if the cursor moved at most fDoubleClickDistThresh pixels.
			if (lastClickTime > Time.time - doubleClickDelay)
			{
				float dist = Vector3.Distance(lastClickPosition, Input.mousePosition);
				if(dist <= fDoubleClickDistThresh)
					HandleEvent(ViewerEvent.DOUBLETAP);
			}
			
			lastClickTime = Time.time;
			lastClickPosition = Input.mousePosition;
		}
        
        // Clears the switch lock once the mode started by ActivateMode reports ready, allowing the
        // next switch.
        if(bModeChanging && currentMode.bReady)
			bModeChanging = false;

		// Waits changeSceneDelay seconds after RETURNTOSELECTSCREEN, then loads the level one
		// below this one in build order.
		if(IsChangingScene && Time.time > changeSceneTime + changeSceneDelay)
		{
			Debug.Log("changing scene now!");
			dataManager.Reset();
			Destroy(GameObject.Find("LoadedProperty"));
			Application.LoadLevel(Application.loadedLevel-1);
		}
	}
    
	public void HandleEvent(ViewerEvent a_type)
	{
		switch(a_type)
		{
		case ViewerEvent.RETURNTOSELECTSCREEN:
			IsChangingScene = true;
			changeSceneTime = Time.time;
			break;
		case ViewerEvent.STARTHOME:
			// Mode requests that arrive during a switch are dropped and, because of the return,
			// are not forwarded to the ToolManager either.
			if(bModeChanging)
				return;
			ActivateMode(mode_home);
			break;
		case ViewerEvent.STARTINFOVIEW:
			if(bModeChanging)
				return;
			ActivateMode(mode_infoview);
			break;			
		case ViewerEvent.STARTWALKIN:	
			if(bModeChanging)
				return;
			ActivateMode(mode_walkin);
			break;
		case ViewerEvent.DOUBLETAP:
			TapToWalkin(Input.mousePosition);
			break;
		case ViewerEvent.TAP:
			uiManager.DeactivateWhenFinished(uiManager.bannerOverlay);
			break;
		default:
			break;
		}
        
		// Reached for every event except a blocked mode request.
		toolManager.HandleEvent(a_type);
	}
	
	protected override void OnApplicationQuit()
	{
		base.OnApplicationQuit();
		Debug.Log("Unloading Bundles.");
		dataManager.UnloadBundles();
	}
	
	public void ActivateMode(BaseMode a_newMode)
	{	
		// Ignores a request for the current mode, and any request during a switch or while the
		// current mode is not ready.
		if(currentMode != null && a_newMode == currentMode)
			return;
		
		if(bModeChanging)
			return;
			
		if(currentMode != null && !currentMode.bReady)
			return;
		
		// The old mode is ended only if the new one accepts StartMode; a false return leaves
		// currentMode unchanged.
		if(a_newMode.StartMode())
		{
			bModeChanging = true;
			
			if(currentMode != null)
				currentMode.EndMode();
				
			currentMode = a_newMode;
		}
	}
	
	private void TapToWalkin(Vector3 a_position)
	{
		if(IsPositionOverUI(a_position))
			return;
		
		if(currentMode == mode_walkin)
			return;
				
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(a_position.x, a_position.y, 0));
		RaycastHit hit = new RaycastHit();
		
		// Only colliders in tapToWalkMask within 10000 units are hit, and the hit object must also
		// be on the Walkable layer.
		if (Physics.Raycast(ray, out hit, 10000.0f, tapToWalkMask))
		{					
			Debug.Log("HIT!" + hit.transform.name);
			if(hit.transform.gameObject.layer != LayerMask.NameToLayer("Walkable"))
				return;
			
			// Taps are dropped when IsMovePointLegal reports that a controller-sized sphere at the
			// spot overlaps a collider.
			if(IsMovePointLegal(hit.point, firstPersonController))
				return;
				
			float angle = Vector3.Angle(hit.normal, Vector3.up);
			if(angle > 40f) //character controller limitation
				//character slides down slopes above 40 degrees
				return;

			// Raised by half the controller height so its centre sits above the hit point rather
			// than inside the floor.
			firstPersonController.transform.position = hit.point + (Vector3.up * firstPersonController.height / 2);
			Vector3 forwardDirection = Vector3.zero;
			
			// From info view the camera's up vector gives the facing. Otherwise forward is
			// flattened to horizontal so the controller gets no pitch.
			if(currentMode == mode_infoview)
				forwardDirection = Camera.main.transform.up;
			else		
			{
				forwardDirection = Camera.main.transform.forward;
				forwardDirection.y = 0f;
			}
				
			firstPersonController.transform.rotation = Quaternion.LookRotation(forwardDirection);
			HandleEvent(ViewerEvent.STARTWALKIN);
		}	
	}
	
	public bool IsMovePointLegal(Vector3 point, CharacterController controller)
	{
		// Sphere of the controller's radius, centred half its height above the point; true when it
		// overlaps any collider.
		if (Physics.CheckSphere(point + (Vector3.up * controller.height / 2), controller.radius))
			return true;
	
		return false;
	}
}

/*
 * Base for camera controllers that turns per-frame input deltas into a clamped rotation, pan and
 * zoom state. Each LateUpdate, if the controller is enabled and the ApplicationManager allows
 * camera use, CheckInput picks mouse or touch handling and then UpdateCamera integrates the
 * deltas. Subclasses override the input hooks, UpdateCamera and CalculatePosRot. ActivateCamera
 * and DeactivateCamera toggle bEnabled and clear the gesture flags.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour 
{
	protected ApplicationManager applicationManager;
	protected CameraManager cameraManager;

	public Transform target;
	protected bool bEnabled;

	//input settings
	public bool Pinching, Twisting, Dragging, Panning;
	public float pinchScaleFactor = 0.2f;
	public float dragScaleFactor = 0.2f;
	public float twistScaleFactor = 1f;
	public float panScaleFactor = 0.01f;

	protected float fDeltaZoom;

	public float fMinDist, fHeightOffset, fXOffset;

	protected Vector3 vTargetPosition = Vector3.zero;
	protected Quaternion qTargetRotation = Quaternion.identity;

	protected Vector3 vTargetPos = Vector3.zero;

	public Vector3 vRotSensitivity = Vector3.one;
	protected Vector3 vDeltaRot = Vector3.zero;
	protected Vector3 vCurrRot = Vector3.zero;
	public Vector3 vMaxRotSpeed = new Vector3(10f, 10f, 10f);
	public float fRotYMin = -20f;
	public float fRotYMax = 80f;
	public float fRotXMin = -20f;
	public float fRotXMax = 80f;

	public Vector3 vPanSensitivity = Vector3.one;
	protected Vector3 vDeltaPan = Vector3.zero;
	protected Vector3 vCurrPan = Vector3.zero;
	public float fPanXMin = -10f, fPanXMax = 10f;
	public float fPanYMin = -10f, fPanYMax = 10f;

	public float fZoomSensitivity = 1f;
	public float fCurrZoom = 10f;
	public float fMaxZoomSpeed = 10f;
	public float fMaxDist = 40f;

	public float fDampen = 5f;

	private Vector3 vPrevMouse = Vector3.zero;
	private Vector3 vPrevRotDir = Vector3.zero;

	protected float lastf0f1Dist;

	public virtual void Awake()
	{
		// Needs a scene object named ApplicationManager carrying that component. cameraManager
		// copies whatever that object's field holds right now, so it depends on its Awake having
		// run or on the field being set in the Inspector.
		applicationManager = GameObject.Find("ApplicationManager").GetComponent<ApplicationManager>();
		cameraManager = applicationManager.cameraManager;
	}
	
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if(!bEnabled || !applicationManager.bAllowCamera)
			return;
	}
	
	public virtual void LateUpdate()
	{
		// While disabled, the early return leaves every delta and current value untouched, so the
		// camera resumes from the same state.
		if(!bEnabled || !applicationManager.bAllowCamera)
			return;
		
		CheckInput();
		UpdateCamera();
	}
	
	protected virtual void UpdateCamera()
	{
		// While the pointer is over an NGUI object on the UI layer nothing is integrated, so the
		// camera holds still under menus.
		if(!IsMouseOverUI())
		{	
			//compute current rotation from delta
			vCurrRot.x += vDeltaRot.x * Time.deltaTime;
			vCurrRot.y -= vDeltaRot.y * Time.deltaTime;	
			// Deltas are rates per second scaled by frame time: vDeltaRot.x = 30 at deltaTime 0.02
			// adds 0.6 degrees. Y input is subtracted, and both angles are then clamped to their
			// min/max.
			vCurrRot.x = MathUtility.ClampAngle(vCurrRot.x, fRotXMin, fRotXMax);
			vCurrRot.y = MathUtility.ClampAngle(vCurrRot.y, fRotYMin, fRotYMax);
	
			vCurrPan.x -= vDeltaPan.x * Time.deltaTime; 
			vCurrPan.y -= vDeltaPan.y * Time.deltaTime; 
			vCurrPan.x = Mathf.Clamp(vCurrPan.x, fPanXMin, fPanXMax);
			vCurrPan.y = Mathf.Clamp(vCurrPan.y, fPanYMin, fPanYMax);
			// z has no limits of its own and is held within the Y pan range.
			vCurrPan.z = Mathf.Clamp(vCurrPan.z, fPanYMin, fPanYMax);
	
			// A positive fDeltaZoom shortens the distance, which is then clamped to [fMinDist,
			// fMaxDist]. With fMinDist left at 0 the distance can reach zero.
			fCurrZoom -= fDeltaZoom * Time.deltaTime;
			fCurrZoom = Mathf.Clamp(fCurrZoom, fMinDist, fMaxDist);
		}
	}
	
	/// <summary>
	/// Clears the accumulated deltas and gesture flags so no motion carries over. DeactivateCamera
	/// calls this.
	/// </summary>
	public virtual void Reset()
	{
		fDeltaZoom = 0f;
		vDeltaPan = Vector3.zero;
		vDeltaRot = Vector3.zero;
		
		Pinching = false;
		Dragging = false;
		Twisting = false;
		Panning = false;
	}

	public virtual void SetTarget(GameObject a_target)
	{
		target = a_target.transform;
	}
	
	public virtual void CalculatePosRot(out Vector3 vPos, out Quaternion qRot, CameraSettings a_settings)
	{
		vPos = Vector3.zero;
		qRot = Quaternion.identity;
	}
	
	public virtual void ActivateCamera()
	{
		bEnabled = true;
		Pinching = false;
		Dragging = false;
		Twisting = false;
		Panning = false;
	}
	
	public virtual void DeactivateCamera()
	{	
		Reset();
		Pinching = false;
		Dragging = false;
		Twisting = false;
		Panning = false;
		bEnabled = false;
	}
	
	protected bool IsMouseOverUI()
	{
		// Uses NGUI's hovered object; null means nothing is under the pointer.
		if(UICamera.hoveredObject == null)
			return false;
		
		if(UICamera.hoveredObject.layer == LayerMask.NameToLayer("UI"))
			return true;

		return false;	
	}
	
	protected virtual void CheckInput()
	{
		// bForceTouchInput sends all input to CheckTouch even when a mouse is present.
		if(!applicationManager.bForceTouchInput)
			CheckMouse();
		else
			CheckTouch();
	}
	
	protected virtual void CheckTouch()
	{
	}
	
	protected virtual void CheckMouse()
	{
	}
}

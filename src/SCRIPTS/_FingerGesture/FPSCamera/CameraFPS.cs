/*
 * First-person look controller driven by FingerGestures messages: OnDrag adds finger movement in
 * centimetres, OnPinch sets a zoom delta and OnTwist only tracks a flag. UpdateCamera turns the
 * gathered drag into a smoothed angular velocity that rotates this transform's local yaw and
 * clamped pitch. It then clears the drag state for the next frame. A strong inward pinch or the R
 * key sends STARTHOME to the ApplicationManager. Activation switches the main camera to a skybox
 * and disables the double-drag recogniser; deactivation reverses this.
 */
using UnityEngine;

public class CameraFPS : CameraControl 
{
	private float rotationY = 0;

	public bool useAngularVelocity = false;

	public float dragAcceleration = 40;
	public float dragDeceleration = 15;
	public float idealRotationSmoothingSpeed = 7;
	
	/// <summary>
	/// Drag distance in centimetres from all OnDrag calls since the last UpdateCamera, which zeroes
	/// it.
	/// </summary>
	Vector2 dragDeltaTotalCM = Vector2.zero;
	DragGesture dragGesture;
	
	public bool reverseControls = false;
	
	Quaternion idealRotation;
	Vector2 angularVelocity = Vector2.zero; // NOTE: x = around Y axis, y = around X axis
	
	public override void Awake() 
	{
		base.Awake();
	}

	protected override void CheckMouse()
	{
		// Returns early while a GyroCam on this object is enabled.
		if(GetComponent<GyroCam>().enabled == true)
			return;
	}
	
	public void SetRotation(Vector3 newRot)
	{
		vCurrRot = newRot;
	}
	
	void OnPinch(PinchGesture gesture)
	{
		if(!bEnabled)
			return;
		
		if(gesture.Phase == ContinuousGesturePhase.Started)
		{
			Pinching = true;
			return;
		}
		
		if(gesture.Phase == ContinuousGesturePhase.Updated)
		{
			// Only Updated phases after a Started one set the zoom delta, e.g. a pinch delta of
			// -12 cm times 0.2 gives -2.4.
			if(Pinching)
				fDeltaZoom = FingerGesturesExtensions.Centimeters(gesture.Delta) * pinchScaleFactor;
		}
		else
		{
			if(Pinching)
				Pinching = false;
		}
	}
	
	void OnDrag(DragGesture gesture)
	{
		if(!bEnabled)
			return;
		
		if (gesture.Phase != ContinuousGesturePhase.Ended)
		{			
			Dragging = true;			
			
			dragGesture = gesture;
			
			// Summed rather than overwritten, so every update received before the next
			// UpdateCamera counts.
			dragDeltaTotalCM += gesture.DeltaMove.Centimeters();
		}
		else
		{
			dragGesture = null;
		}
	}
	
	void OnTwist(TwistGesture gesture)
	{
		if(!bEnabled)
			return;
		
		if(gesture.Phase == ContinuousGesturePhase.Started)
		{
			Twisting = true;
		}
		else if (gesture.Phase != ContinuousGesturePhase.Updated)
		{
			if(Twisting)
				Twisting = false;
		}
	}
	
	protected override void CheckTouch()
	{	
		if(GetComponent<GyroCam>().enabled == true)
			return;
	}
	
	protected override void UpdateCamera()
	{
		base.UpdateCamera();
		
		// Nothing here clears useAngularVelocity, so after the first drag the velocity branch runs
		// every frame and the idealRotation slerp stops being used.
		if(Dragging)
			useAngularVelocity = true;
		
		if(useAngularVelocity)
		{			
			Vector3 currEuler = transform.localEulerAngles;
			
			Vector2 targetAngularVelocity = Vector2.zero;	// velocity (deg/s) of target angular velocity
			float accel = dragDeceleration;
			
			if(Dragging)
			{
				// The target rate is this frame's drag times vRotSensitivity.x. With no drag it
				// stays zero, so the velocity eases to rest at dragDeceleration.
				targetAngularVelocity = vRotSensitivity.x * dragDeltaTotalCM;
				accel = dragAcceleration;
			}
			
			// Exponential easing: at deltaTime 0.02, dragAcceleration 40 moves the velocity 80% of
			// the way to the target each frame, and dragDeceleration 15 only 30%. Lerp clamps a
			// factor above 1, so it then snaps to the target.
			angularVelocity = Vector2.Lerp(angularVelocity, targetAngularVelocity, Time.deltaTime * accel);
			
			Vector2 deltaRot = Time.deltaTime * angularVelocity;
			if(reverseControls)
				deltaRot = -deltaRot;
			
			// Euler pitch comes back in 0..360, so NormalizePitch maps e.g. 350 to -10 before
			// clamping to [fRotXMin, fRotXMax]. Without it a slight upward look would clamp to
			// fRotXMax. Pitch uses the y component and yaw the x component.
			currEuler.x = Mathf.Clamp(NormalizePitch(currEuler.x + deltaRot.y), fRotXMin, fRotXMax);
			currEuler.y -= deltaRot.x;
			
			transform.localEulerAngles = currEuler;
		}
		else
		{
			if(idealRotationSmoothingSpeed > 0)
			{
				transform.rotation = Quaternion.Slerp(transform.rotation, idealRotation, Time.deltaTime * idealRotationSmoothingSpeed);
			}
			else
			{
				transform.rotation = idealRotation;
			}
		}
		
		// Drag input is used up each frame, so a frame without new drag movement has zero target
		// velocity.
		dragDeltaTotalCM = Vector2.zero;
		
		// With pinchScaleFactor 0.2 this needs a pinch delta below -10 cm. fDeltaZoom keeps its
		// last value until Reset, so the check also applies on later frames.
		if(fDeltaZoom < -2 || Input.GetKeyDown(KeyCode.R))
			applicationManager.HandleEvent(ViewerEvent.STARTHOME);
		
		Dragging = false;
	}
		
	private static float NormalizePitch(float angle)
	{
		// Only angles above 180 are shifted; 0..180 pass through unchanged.
		if (angle > 180)
		angle -= 360;
		
		return angle;
	}
	
	public override void CalculatePosRot(out Vector3 vPos, out Quaternion qRot, CameraSettings a_settings)
	{
		vPos = target.position;
		qRot = target.rotation;
	}
	
	public override void ActivateCamera()
	{
		// Repeated activation is ignored, so idealRotation and the camera setup are captured once
		// per activation.
		if(bEnabled)
			return;
		
		base.ActivateCamera();
		// The current orientation becomes the slerp target used while useAngularVelocity is false.
		idealRotation = transform.rotation;
		
		Debug.Log("activating walk-in camera");
		Camera.main.GetComponent<Skybox>().enabled = true;
		Camera.main.clearFlags = CameraClearFlags.Skybox;
		Camera.main.DoClear();
		applicationManager.propertyManager.ShowAllFloors();
		
		applicationManager.doubleDragRecogniser.enabled = false;
	}
	
	public override void DeactivateCamera()
	{	
		base.DeactivateCamera();
		Debug.Log("deactivating!");

		// Switches the main camera back to depth-only clearing, detaches it from its parent, turns
		// the skybox off and clears bMoving.
		Camera.main.clearFlags = CameraClearFlags.Depth;
		Camera.main.DoClear();
		Camera.main.transform.parent = null;
		Camera.main.GetComponent<Skybox>().enabled = false;
		applicationManager.bMoving = false;
		
		applicationManager.doubleDragRecogniser.enabled = true;
	}
}

/*
 * Orbits a perspective camera around a target using touch gestures. Pinch sets the orbit distance
 * fCurrZoom, drag sets yaw and pitch in vCurrRot, and pan offsets the orbit centre in view space;
 * twist only tracks its flag. UpdateCamera eases the transform toward the resulting pose each
 * frame and raises STARTINFOVIEW once the distance exceeds 12. CalculatePosRot gives the pose a
 * transition should end at: 30 degrees of pitch, 10 units from the target, with the current yaw.
 */
using System.Xml.Serialization;
using UnityEngine;

public class CameraFreeLook : CameraControl
{
	// Use this for initialization
    public override void Awake()
    {
        base.Awake();
    }

	public override void Start ()
	{
        base.Start();

        if (rigidbody)
        {
            rigidbody.freezeRotation = true;
        }
	}
	
    protected override void CheckMouse(  )
    {
        if (target != null)
        {
            // Both the mouse and the touch checks just follow the target's current position, so
            // the orbit centre tracks a moving target.
            vTargetPos = target.position;
        }
    }

    protected override void CheckTouch()
    {
        if (target != null)
        {
            vTargetPos = target.position;
        }
    }

    private void OnPinch(PinchGesture gesture)
    {
        if (!bEnabled) return;

        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            Pinching = true;
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            if (Pinching)
            {
                // A growing finger gap (positive delta) shortens the orbit distance.
                fCurrZoom -= gesture.Delta.Centimeters() * pinchScaleFactor ;
            }
        }
        else // Ended/Canceled
        {
            if (Pinching)
            {
                Pinching = false;
            }
        }
    }

    private void OnDrag(DragGesture gesture)
    {
        // Drag is ignored during a pan or pinch, so two-finger gestures don't also rotate the
        // view.
        if (Panning || Pinching || !bEnabled) return;

        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            Dragging = true;

        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            if (Dragging)
            {
                // Horizontal drag turns the yaw and vertical drag tilts the pitch. Dragging up
                // lowers the pitch.
                vCurrRot.x += gesture.DeltaMove.x * dragScaleFactor;
                vCurrRot.y -= gesture.DeltaMove.y * dragScaleFactor;
            }
        }
        else // Ended/Canceled
        {
            if (Dragging)
            {
                Dragging = false;
            }
        }
    }

    private void OnPan(DragGesture gesture)
    {
        if (Pinching || !bEnabled) return;

        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            Panning = true;
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            if (Panning)
            {
                // Panning moves the offset against the finger, and UpdateCamera rotates it into
                // view space.
                vCurrPan.x -= gesture.DeltaMove.x * panScaleFactor;
                vCurrPan.y -= gesture.DeltaMove.y * panScaleFactor;
            }
        }
        else // Ended/Canceled
        {
            if (Panning)
            {
                Panning = false;
            }
        }
    }

    private void OnTwist(TwistGesture gesture)
    {
        if (!bEnabled) return;

        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            Twisting = true;

        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            if (Twisting)
            {
            }
        }
        else // Ended/Canceled
        {
            if (Twisting)
            {
                Twisting = false;

            }
        }
    }


    protected override void UpdateCamera()
    {
        base.UpdateCamera();

        qTargetRotation = Quaternion.Euler(vCurrRot.y, vCurrRot.x, 0);
        // The camera sits fCurrZoom units behind the target along its view direction, plus the pan
        // rotated into view space, e.g. a zoom of 10 with no pan puts it 10 units back.
        vTargetPosition = 
            (qTargetRotation * new Vector3(0, 0, -fCurrZoom)) +
            vTargetPos +
            (qTargetRotation * vCurrPan);

        // Zooming out past 12 switches to the floor-plan view. From the reset distance of 10, that
        // takes just over 2 units of pinch-out.
        if ( fCurrZoom > 12.0f )
        {
            applicationManager.HandleEvent(ViewerEvent.STARTINFOVIEW);
        }

        // Set the position and rotation of the camera
        transform.rotation = Quaternion.Lerp(transform.rotation, qTargetRotation, Time.deltaTime * 10);
        // Rotation and position each close 10 × deltaTime of the remaining gap per frame, about
        // one sixth at 60 fps.
        transform.position = Vector3.Lerp(transform.position, vTargetPosition, Time.deltaTime * 10);


    }

    public override void Reset()
    {
        base.Reset();

        // Clears the pan and sets the distance to 10, leaving vCurrRot as it was, then aims the
        // target pose at the current transform.
        vCurrPan = Vector3.zero;
        fCurrZoom = 10f;

        vTargetPosition = transform.position;
        qTargetRotation = transform.rotation;
    }

    public override void CalculatePosRot(out Vector3 vPos, out Quaternion qRot, CameraSettings a_settings)
    {
        vCurrRot.x = transform.eulerAngles.y;
        // The entry pose is fixed at 30 degrees of pitch and a distance of 10. vCurrPan is kept,
        // so any leftover pan shifts the returned position.
        vCurrRot.y = 30;
        fCurrZoom = 10f;

        qRot = Quaternion.Euler(vCurrRot.y, vCurrRot.x, 0);

        vPos =
            (qRot * new Vector3(0, 0, -fCurrZoom)) +
            target.position +
            (qRot * vCurrPan);
    }

    public override void ActivateCamera()
    {
        base.ActivateCamera();

        // Turns on the application's double-drag recogniser while this camera is active.
        applicationManager.doubleDragRecogniser.enabled = true;
    }

    public override void DeactivateCamera()
    {
        base.DeactivateCamera();

        Debug.Log("Deactivating FREELOOK!");

    }
}

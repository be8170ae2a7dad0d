/*
 * Drives an overhead orthographic camera from touch gestures. Pinch changes fCurrZoom, drag and
 * twist change the yaw in vCurrRot.x, and pan shifts vCurrPan. UpdateCamera turns this state into
 * a target pose around vTargetPos, eases the transform toward it and rebuilds the orthographic
 * projection from the zoom. CalculatePosRot gives a straight-down pose above the target for mode
 * transitions, and ActivateCamera resets the gesture state from the transform.
 */
using System.Xml.Serialization;
using UnityEngine;

public class CameraFloorPlan : CameraControl
{
    // Use this for initialization
    public override void Start()
    {
        base.Start();

        // Keeps physics from rotating the camera, so only gesture-driven rotation applies.
        if (rigidbody)
        {
            rigidbody.freezeRotation = true;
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
                // A growing finger gap (positive delta) lowers fCurrZoom, which shrinks the
                // orthographic size and zooms in.
                fCurrZoom -= gesture.Delta.Centimeters() * pinchScaleFactor;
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
        // Drag is ignored while a pan or twist is active.
        if (!bEnabled || Panning || Twisting) return;

        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            Dragging = true;
            
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            if( Dragging )
            {
                Vector2 v = gesture.Position;

                // Drag direction is mirrored by screen half so that a circular drag turns the view
                // one way. Horizontal motion in the top half and vertical motion in the left half
                // subtract from yaw, and their opposites add. A clockwise circle therefore lowers
                // yaw on every side.
                if (v.y > Screen.height / 2f)
                {
                    vCurrRot.x -= gesture.DeltaMove.x * dragScaleFactor;
                }
                else
                {
                    vCurrRot.x += gesture.DeltaMove.x * dragScaleFactor;
                }

                if (v.x > Screen.width / 2f)
                {
                    vCurrRot.x += gesture.DeltaMove.y * dragScaleFactor;
                }
                else
                {
                    vCurrRot.x -= gesture.DeltaMove.y * dragScaleFactor;
                }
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
                // The twist angle adds directly to the yaw.
                vCurrRot.x += gesture.DeltaRotation;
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

    private void OnPan(DragGesture gesture)
    {
        if (Pinching || !bEnabled) return;

        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            Panning = true;
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            if( Panning )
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

    protected override void UpdateCamera()
    {
        base.UpdateCamera();

        // vCurrRot.y is pitch and vCurrRot.x is yaw. The camera sits 1.5 × fCurrZoom behind the
        // target along its view direction, plus the pan in view space, e.g. a zoom of 7 places it
        // 10.5 units back.
        qTargetRotation = Quaternion.Euler(vCurrRot.y, vCurrRot.x, 0);
        vTargetPosition = 
            (qTargetRotation * new Vector3(0, 0, -fCurrZoom*1.5f)) + 
            vTargetPos + 
            (qTargetRotation * vCurrPan);

        // Zooming in below 4 hands over to the dollhouse view. This check runs every frame while
        // the zoom stays low.
        if (fCurrZoom < 4.0f)
        {
            applicationManager.HandleEvent(ViewerEvent.STARTHOME);
        }

        // Set the position and rotation of the camera
        transform.rotation = Quaternion.Lerp( transform.rotation, qTargetRotation, Time.deltaTime * 20f );
        transform.position = Vector3.Lerp( transform.position, vTargetPosition, Time.deltaTime * 10f );

        // The projection is rebuilt each frame from fCurrZoom, so zoom changes take effect at
        // once, while rotation eases at 20 × deltaTime and position at 10 × deltaTime.
        GetComponent<Camera>().projectionMatrix = MathUtility.CreateOrtho(fCurrZoom, GetComponent<Camera>().nearClipPlane, GetComponent<Camera>().farClipPlane);
    }

    public override void Reset()
    {
        base.Reset();

        // Yaw comes from the transform's Y euler angle and pitch from its X euler angle. The pan
        // is cleared and the zoom starts at 7.
        vCurrRot.x = transform.eulerAngles.y;
        vCurrRot.y = transform.eulerAngles.x;
        vCurrPan.x = 0;
        vCurrPan.y = 0;
        vCurrPan.z = 0;
        fCurrZoom = 7f;
    }

    protected override void CheckTouch()
    {
        if (target != null)
        {
            vTargetPos = target.position;
        }
    }

    public override void CalculatePosRot(out Vector3 vPos, out Quaternion qRot, CameraSettings a_settings)
    {
        // The orbit centre is pushed along the camera's forward by a distance equal to its height,
        // then dropped to ground level. A camera at (0, 10, 0) facing (0, 0, 1) gives (0, 0, 10).
        vTargetPos = transform.position + transform.forward * transform.position.y;

        vTargetPos.y = 0;

        vCurrRot.x = transform.eulerAngles.y;
        // A pitch of 90 degrees looks straight down, and the current yaw is kept.
        vCurrRot.y = 90;

        qRot = Quaternion.Euler(vCurrRot.y, vCurrRot.x, 0);

        fXOffset = 0;

        // The returned position is 14 units (7 × 2) above the target, with no sideways shift
        // because fXOffset was just zeroed.
        vPos = target.position + (Vector3.right * fXOffset) + Vector3.up * 7 * 2;

    }

    public override void ActivateCamera()
    {
        base.ActivateCamera();
        // Reset runs after activation, so gesture state starts from wherever the transition left
        // the transform.
        Reset();
    }

    public override void DeactivateCamera()
    {
        base.DeactivateCamera();
    }
}

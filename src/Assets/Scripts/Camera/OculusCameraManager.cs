/*
 * Forwards the wireframe state to the OVRCameraController fetched in Start, so SetWireframe relies
 * on Start having run first.
 */
using UnityEngine;

public class OculusCameraManager : CameraManager
{
    private OVRCameraController oculusCamera;

    public override void Start ()
    {
        base.Start();
        oculusCamera = GetComponent<OVRCameraController>();
	}

    public virtual void OnPreRender()
    {
    }

	public override void SetWireframe(bool a_state)
	{
		bWireframeMode = a_state;
        oculusCamera.WireMode = this.bWireframeMode;
	}
}

// Replacement for the Oculus SDK (a small working replacement written for this project): the OVR camera controller.
using UnityEngine;

public class OVRCameraController : MonoBehaviour
{
	// Draw the OVR cameras' view as wireframe.
	public bool WireMode;
}

// Replacement for NGUI (a small working replacement written for this project): the UI camera and its pointer state.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// The UI object under the pointer; the host sets it while the pointer is on one.
	public static GameObject hoveredObject;

	// The camera of the NGUI camera object, set when it wakes.
	public static Camera currentCamera;

	void Awake()
	{
		currentCamera = GetComponent<Camera>();
	}
}

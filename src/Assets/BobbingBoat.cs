/*
 * Each frame, bobs the object's height between -0.21 and -0.09 and rocks its x and z tilts within
 * ±5 degrees.
 */
using UnityEngine;

public class BobbingBoat : MonoBehaviour 
{
	void Update ()
	{
		Vector3 position = transform.position;
		position.y = Mathf.Cos (Time.time) * .06f - .15f;
		transform.position = position;
		Vector3 forward = transform.eulerAngles;
		forward.x = Mathf.Sin (Time.time)*5;
		forward.z = Mathf.Sin (Time.time*.8f)*5;
		transform.eulerAngles = forward;

	}
}

/*
 * Each frame, moves the CharacterController by gravity and, while any touch is down, forward along
 * the horizontal part of the object's facing.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class TouchMove : MonoBehaviour
{
	private CharacterController m_myController;
	private float m_moveSpeed = 2.0f;
	
	// Use this for initialization
	void Start ()
	{
		m_myController = GetComponent<CharacterController>();
	}

	// Update is called once per frame
	void Update ()
	{
		bool bMove = false;
		if(enabled)
		{
			foreach(Touch myTouch in Input.touches)
			{
				if(	myTouch.phase == TouchPhase.Began ||
					myTouch.phase == TouchPhase.Stationary ||
					myTouch.phase == TouchPhase.Moved)
				{
					bMove = true;
					break;
				}
			}
		}
		
		// always tick gravity
		Vector3 vMoveRes = Physics.gravity * Time.deltaTime;
		if(bMove)
		{
			// Vector3.Exclude drops the up component and the result is not normalised, so pitch
			// reduces speed. For example, facing 60° down leaves a horizontal length of 0.5, which
			// gives 1 unit per second.
			vMoveRes += (Vector3.Exclude(Vector3.up, transform.forward)) * m_moveSpeed * Time.deltaTime;
		}
		m_myController.Move( vMoveRes );
	}
}

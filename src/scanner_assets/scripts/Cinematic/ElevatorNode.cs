using UnityEngine;

/// <summary>
/// Moves the camera to otherNodeGameObj once the player has looked at this node, within range, for
/// LOOK_TELEPORT_WAIT seconds. The move happens when the black transition finishes its first phase.
/// </summary>
public class ElevatorNode : MonoBehaviour {

	private const float LOOK_TELEPORT_WAIT = 2.5f;
	private const float MAX_ELEVATOR_DIST = 2.0f; 
	private const float DOT_THRESHOLD = 0.9f;
	private Camera m_camInst;
	private float m_lookWaitStartTime = -1.0f;
	public ElevatorNode otherNodeGameObj;
	private GameObject m_wipeThroughBlack = null;
	
	void Start () 
	{
		m_camInst = Camera.main;
		m_wipeThroughBlack = GameObject.Find("WipeThroughBlack");
	}
	
	void Update ()
	{
		if(PlayerLookingAtMe())
		{
			if(m_lookWaitStartTime < 0)
			{
				m_lookWaitStartTime = Time.time;
			}
			else if(Time.time-m_lookWaitStartTime >= LOOK_TELEPORT_WAIT)
			{		
				BlackTransitionMove bmSpeedScript = m_wipeThroughBlack.GetComponent<BlackTransitionMove>();
				// Only this node, not its partner, should teleport when the wipe calls back.
				bmSpeedScript.RemoveListener(otherNodeGameObj.gameObject);
				bmSpeedScript.RegisterListener(gameObject);
				// Reached every frame while still looking; repeat calls are ignored until the
				// first phase ends.
				bmSpeedScript.CutThroughBlack(0);
			}
			renderer.material.color = Color.green;
		}
		else
		{
			m_lookWaitStartTime = -1.0f;
			renderer.material.color = Color.white; 		
		}
	}
	
	private bool PlayerLookingAtMe()
	{
		// do raycast using main camera
		Vector3 camPosition = m_camInst.transform.position;
		Vector3 camForward = m_camInst.transform.forward;
		Vector3 vecToMe = transform.position-camPosition;
		Vector3 vecToMeNorm = vecToMe.normalized;
		
		// Does a ray go from the user to me?
		bool bRayHits = false;
 		RaycastHit hitInfo;
		bool bHit = Physics.Raycast(camPosition, vecToMeNorm, out hitInfo);
		// The ray must hit this node itself; anything in between blocks it.
		if (bHit && hitInfo.transform.gameObject == this.gameObject)
		{
			bRayHits = true;
		}
		
		// do dot product to determine direction user is looking
		bool bLookingAtMe = (Vector3.Dot(camForward, vecToMeNorm) >= DOT_THRESHOLD);
		
		// am I close enough to the elevator?
		bool bWithinRange = (vecToMe.magnitude < MAX_ELEVATOR_DIST);
		
		// return true if all three conditions are met
		return (bRayHits && bLookingAtMe && bWithinRange);
	}
	
	private void TeleportToOtherNode()
	{
		m_lookWaitStartTime = -1.0f;
		
		// change camera position to other node
		m_camInst.transform.position = otherNodeGameObj.transform.position;
		
		GyroCam gyroCam = m_camInst.GetComponent<GyroCam>();
		gyroCam.ResetCamToRotation(otherNodeGameObj.transform.rotation);   
	}
	
	public void CutThroughBlackDone()
	{
		TeleportToOtherNode();
	}
}

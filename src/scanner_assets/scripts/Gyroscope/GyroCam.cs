/*
 * Drives the camera's rotation from the device gyroscope. Awake stores the starting rotation as
 * the base and, if a gyroscope exists, enables it and calibrates. Calibrating stores the inverse
 * of the current attitude, so later attitudes are relative to that moment, and it snaps the camera
 * back to the base rotation. Update then slerps toward the mapped relative attitude each frame.
 */
using UnityEngine;

public class GyroCam : MonoBehaviour
{
	void Awake()
	{
		m_cameraBase = transform.rotation;
		if(SystemInfo.supportsGyroscope)
		{
			m_myGyro = Input.gyro;
			m_myGyro.enabled = true;
			Recalibrate();
		}
	}

	void Update()
	{
		// A factor of 0.6 closes 60% of the remaining angle each frame, which smooths jitter at
		// the cost of a short lag.
		if(m_gyroCalibrated && m_myGyro != null)
		{
			// Low pass filter - used to smooth out degraded gyro stats
			transform.rotation = Quaternion.Slerp(transform.rotation, MapRotToUnity(m_referenceRotation*m_myGyro.attitude), LOW_PASS_FILTER_FACTOR);
		}
		else
		{
		}
	}

	void OnGUI()
	{
	}

	void DrawRotToGUI(Rect a_pos, Quaternion a_rot)
	{
		GUI.Label(a_pos,"Attitude: " + a_rot.eulerAngles.ToString("F4")); 		
	}
	
	void DrawQuatToGUI(Rect a_pos, Quaternion a_rot)
	{
		GUI.Label(a_pos,a_rot.ToString("F4")); 		
	}
	
	public void Recalibrate()
	{
		m_gyroCalibrated = true;	
		if(SystemInfo.supportsGyroscope)
		{
			// Multiplying by this inverse gives the identity at calibration time, so the current
			// device pose maps to no extra rotation.
			m_referenceRotation = Quaternion.Inverse(m_myGyro.attitude);
		}
		transform.rotation = m_cameraBase;
	}
	
	public void ResetCamToRotation(Quaternion a_rot)
	{
		// Replaces the base, then recalibrates so the device's current attitude lines up with the
		// given rotation.
		m_cameraBase = a_rot;
		Recalibrate();
	}
	
	private static Quaternion MapRotToUnity(Quaternion a_q)
	{
    	// Negates z and w to convert the gyro attitude into Unity's coordinate convention.
    	return new Quaternion(a_q.x, a_q.y, -a_q.z, -a_q.w); 
	}
	
	// constants
	private const float LOW_PASS_FILTER_FACTOR = 0.6f;
	
	// vars
	private bool m_gyroCalibrated;
	private Gyroscope m_myGyro;
	private Quaternion m_cameraBase;
	private Quaternion m_referenceRotation;
	private Vector3 m_camAccel;
}

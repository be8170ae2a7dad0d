/*
 * Holds one camera mode's projection and pose targets and passes them to two lerper components on
 * the same GameObject. Awake finds those lerpers. UpdateSettings asks the attached CameraControl
 * for a target position and rotation, builds an orthographic or perspective projection matrix, and
 * writes all of these into the lerpers. GetLerper picks which of the two lerpers plays first.
 * EnableSettings and DisableSettings turn the control on and off and set the camera's parent, so
 * Awake must have run before UpdateSettings is called.
 */
using UnityEngine;

public class CameraSettings : MonoBehaviour
{ 
    public float fov = 60; // Camera Field of View
    public float near = 0.3f; // Camera Near Clipping Plane
    public float far = 1000; // Camera Far Clipping Plane
    public Vector3 vTargetPosition = Vector3.zero; // Position of the camera
    public Quaternion qTargetRotation = Quaternion.identity;  // Rotation of the camera
    public float orthographicSize = 50; // Orthographic Zoom
    public Matrix4x4 targetMatrix = new Matrix4x4();
    public CameraControl cameraControl; // Our actual camera behavior script
    public GameObject parentObject; // If you want to parent the camera to something, you can.
    public bool bOrtho;
    public PositionRotationLerper m_lerper;
    public Matrix4x4Lerper m_matrixLerper;
    public bool bMatrixLerpFirst;

    /// <summary>
    /// Maps a step index to a lerper: 0 gives the position/rotation lerper and any other index the
    /// matrix lerper. When bMatrixLerpFirst is set the mapping is reversed, so CameraTool's first
    /// step eases the projection before the pose.
    /// </summary>
    public BaseLerper GetLerper( int a_index)
    {
        if (bMatrixLerpFirst)
        {
            a_index = (a_index == 0) ? 1 : 0;
        }

        if (a_index == 0)
        {
            return m_lerper;
        }
        else
        {
            return m_matrixLerper;
        }
    }

    public void Awake()
    {
        m_lerper = GetComponent<PositionRotationLerper>();
        m_matrixLerper = GetComponent<Matrix4x4Lerper>();
    }

	public void UpdateSettings()
	{
        Vector3 vPos = Vector3.zero;
        Quaternion qRot = Quaternion.identity;

        cameraControl.CalculatePosRot(out vPos, out qRot, this);

        // The orthographic size is half the control's height offset, e.g. an fHeightOffset of 20
        // gives a size of 10.
        orthographicSize = cameraControl.fHeightOffset/2;

        if (bOrtho)
        {
            m_matrixLerper.mTargetMatrix = MathUtility.CreateOrtho(orthographicSize, near, far);
        }
        else
        {
            m_matrixLerper.mTargetMatrix = MathUtility.CreatePerspective(fov, near, far);
        }
        
        m_lerper.vTargetPosition = vPos;
        m_lerper.qTargetRotation = qRot;
	}

    public void EnableSettings( Camera a_camera )
    {
	    cameraControl.enabled = true;
        cameraControl.ActivateCamera();

        // With a parent, the camera's local rotation is reset so it faces along the parent's
        // forward. Without one, the camera is detached into world space.
        if( parentObject != null )
        {
            a_camera.transform.parent = parentObject.transform;
            a_camera.transform.localRotation = Quaternion.identity;
        }
        else
        {
            a_camera.transform.parent = null;
        }
    }

    public void DisableSettings()
    {
	    cameraControl.enabled = false;
    }
}

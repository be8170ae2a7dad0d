/*
 * Base camera controller that holds the Camera and a wireframe flag, which is applied to GL just
 * before each render. It also tracks one active camera lerper, and bLerping is cleared once that
 * lerper finishes.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public CameraState eCurrState;
    public Camera m_camera;

	protected bool bWireframeMode;

    private BaseLerper m_currentLerper;
    public bool bLerping;

    public Vector3 focalPoint = Vector3.zero;

    public virtual void Awake()
    {
        m_camera = GetComponent<Camera>();
    }

	public virtual void Start ()
    {
	}

	public virtual void Update ()
    {
        // bLerping is cleared only here, once the lerper reports bEnabled false; BaseMode polls it
        // to know when a camera move is over.
        if (m_currentLerper != null)
        {
            if (!m_currentLerper.bEnabled)
            {
                bLerping = false;
            }
        }
	}

	protected virtual void OnPreRender()
    {
        GL.wireframe = bWireframeMode;
    }

	public virtual void SetWireframe(bool a_state)
	{
		bWireframeMode = a_state;
	}

    public void SetCameraLerp(BaseLerper a_lerper)
    {
        m_currentLerper = a_lerper;
        // The lerper always targets Camera.main, which need not be this component's own camera.
        m_currentLerper.m_target = Camera.main.gameObject;
        m_currentLerper.StartLerp();
        bLerping = true;
    }

    public void SetClearFlags(CameraClearFlags a_newFlags)
    {
        m_camera.clearFlags = a_newFlags;
    }

}

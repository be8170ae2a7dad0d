/*
 * Blends the Camera on m_target from the projection matrix captured in StartLerp toward
 * mTargetMatrix, using the base class's fLerpValue each time ApplyLerp runs.
 */
using UnityEngine;

public class Matrix4x4Lerper : BaseLerper 
{
	private Camera matrixCamera;
	private Matrix4x4 mStartMatrix = new Matrix4x4();
	public Matrix4x4 mTargetMatrix = new Matrix4x4();

	public void Awake()
	{
		matrixCamera = m_target.GetComponent<Camera>();
	}

	public override void StartLerp ()
	{
		base.StartLerp ();

		mStartMatrix = matrixCamera.projectionMatrix;
	}

	protected override void ApplyLerp ()
	{
		base.ApplyLerp ();

		matrixCamera.projectionMatrix = MatrixBlender.MatrixLerp(mStartMatrix,mTargetMatrix,fLerpValue);
	}

	protected override void FinishLerp ()
	{
		base.FinishLerp ();

	}


}

/*
 * Moves m_target from the position and rotation captured in StartLerp toward the target values by
 * the base class's fLerpValue on each ApplyLerp. Rotation is left alone when lerpRotation is
 * false.
 */
using UnityEngine;

public class PositionRotationLerper : BaseLerper 
{
	private Vector3 vStartPosition = Vector3.zero;
	public Vector3 vTargetPosition = Vector3.zero;
	private Quaternion qStartRotation = Quaternion.identity;
	public Quaternion qTargetRotation = Quaternion.identity;

	public bool lerpRotation = true;

	/// <summary>
	/// This empty override means the base Start does not run for this component.
	/// </summary>
	public override void Start () 
	{
	
	}

	public override void StartLerp ()
	{
		base.StartLerp ();
		vStartPosition = m_target.transform.position;
		qStartRotation = m_target.transform.rotation;

	}

	protected override void ApplyLerp ()
	{
		base.ApplyLerp ();
		if (lerpRotation)
		{
			m_target.transform.rotation = Quaternion.Lerp (qStartRotation,qTargetRotation,fLerpValue);
		}
		m_target.transform.position = Vector3.Lerp (vStartPosition, vTargetPosition, fLerpValue);
	}

	protected override void FinishLerp ()
	{
		base.FinishLerp ();

	}
}

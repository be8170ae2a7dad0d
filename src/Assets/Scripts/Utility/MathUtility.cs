/*
 * Static helpers for angle clamping, polygon area, the average of a set of points and projection
 * matrices that follow the current screen's aspect ratio.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MathUtility
{
	/// <summary>
	/// Wraps by a single 360 only when the angle lies beyond ±360, then clamps; for example -400
	/// becomes -40 before the clamp to the given range.
	/// </summary>
	public static float ClampAngle(float a_fAngle, float a_fMin, float a_fMax)
	{
		if(a_fAngle < -360f)
			a_fAngle += 360f;
		
		if(a_fAngle > 360f)
			a_fAngle -= 360f;
		
		return Mathf.Clamp(a_fAngle, a_fMin, a_fMax);
	}
	
	//positive when the points run counter-clockwise
	public static float FindSignedAreaOfPolygon(List<Vector2> a_points)
	{
		// Shoelace sum: the modulo joins the last point back to the first, so the unit square
		// (0,0),(1,0),(1,1),(0,1) gives 2 * 0.5 = 1.
		float fArea = 0f;
		
		for(int i = 0; i < a_points.Count; i++)
		{
			Vector2 vCurr = a_points[i];
			Vector2 vNext = a_points[(i + 1) % a_points.Count];
			fArea += vCurr.x * vNext.y - vNext.x * vCurr.y;
		}
		
		return fArea * 0.5f;
	}
	
	//the area of the polygon in whatever plane it lies
	public static float FindSignedAreaOfPolygon(List<Vector3> a_points)
	{
		// The summed cross products form a vector twice the polygon's area, normal to its plane;
		// the magnitude makes the result never negative, whichever way the points run.
		Vector3 vSum = Vector3.zero;
		
		for(int i = 0; i < a_points.Count; i++)
		{
			vSum += Vector3.Cross(a_points[i], a_points[(i + 1) % a_points.Count]);
		}
		
		return vSum.magnitude * 0.5f;
	}
	
	public static Vector2 FindCenterOfPoints(List<Vector2> a_points)
	{
		Vector2 vSum = Vector2.zero;
		
		for(int i = 0; i < a_points.Count; i++)
		{
			vSum += a_points[i];
		}
		
		// A plain mean of the points; an empty list gives NaN components (0 divided by 0).
		return vSum / a_points.Count;
	}
	
	public static Vector3 FindCenterOfPoints(List<Vector3> a_points)
	{
		Vector3 vSum = Vector3.zero;
		
		for(int i = 0; i < a_points.Count; i++)
		{
			vSum += a_points[i];
		}
		
		return vSum / a_points.Count;
	}
	
	public static Matrix4x4 CreateOrtho(float a_fSize, float a_fNear, float a_fFar)
	{
		// The aspect is width over height, and a_fSize is the half-height; at 1024x768 with size 5
		// the sides are at ±6.667 and the top and bottom at ±5.
		float fAspect = (float)Screen.width / Screen.height;
		return Matrix4x4.Ortho(-a_fSize * fAspect, a_fSize * fAspect, -a_fSize, a_fSize, a_fNear, a_fFar);
	}
	
	public static Matrix4x4 CreatePerspective(float a_fFov, float a_fNear, float a_fFar)
	{
		return Matrix4x4.Perspective(a_fFov, (float)Screen.width / Screen.height, a_fNear, a_fFar);
	}
}

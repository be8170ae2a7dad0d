/*
 * Blends this object's camera projection matrix toward a target over time, interpolating each of
 * the 16 elements independently; BlendToMatrix stops any running blend before starting a new one.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (Camera))]
public class MatrixBlender : MonoBehaviour 
{
	public static Matrix4x4 MatrixLerp(Matrix4x4 from,Matrix4x4 to, float time) 
	{
		Matrix4x4 ret = new Matrix4x4();
		for (int i = 0; i < 16; i++) 
		{
			ret[i] = Mathf.Lerp(from[i],to[i],time);
		}
		return ret;
	}
	
	IEnumerator LerpFromTo(Matrix4x4 src, Matrix4x4 dest, float duration) 
	{
		float startTime = Time.time;
		while(Time.time - startTime < duration) 
		{
			camera.projectionMatrix = MatrixLerp(src, dest, (Time.time - startTime)/duration);
			yield return 1;
		}
		// The loop exits before the fraction reaches 1, so the exact target is set here; a zero
		// duration jumps straight to it.
		camera.projectionMatrix = dest;
	}
	
	public Coroutine BlendToMatrix(Matrix4x4 targetMatrix, float duration) 
	{
		StopAllCoroutines();
		return StartCoroutine(LerpFromTo(camera.projectionMatrix, targetMatrix, duration));
	}
}

/*
 * A draggable handle for one measurement point, active only once its measurement is completed.
 * Pressing selects the measurement and blocks camera control. Dragging moves the point onto the
 * surface under the cursor, or to the press-time distance if nothing is hit. Releasing restores
 * camera control.
 */
using UnityEngine;

public class MeasurementNode : MonoBehaviour 
{
	private float fDist;
	private Vector3 vLocalScale = Vector3.zero;
	
	public Measurement measurement;
	public LayerMask hitLayerMask;
	private ApplicationManager applicationManager;
	public int iIndex;
	
	void Start ()
	{
		applicationManager = GameObject.Find("ApplicationManager").GetComponent<ApplicationManager>();
		vLocalScale = transform.localScale;
		// This overwrites the field CreateNode set, so the node's parent must carry a Measurement.
		measurement = transform.parent.GetComponent<Measurement>();
	}
	
	void Update ()
	{
	}
	
	public void Resize(float fScaleAmount)
	{
		// Scale is proportional to camera distance, so fMarkerSize 0.2 at 5 units gives a scale of
		// 1.
		transform.localScale = Vector3.one * fScaleAmount * Vector3.Distance(Camera.main.transform.position,transform.position);
	}
		
	void OnMouseDown()
	{
		if(!measurement.bCompleted)
		{
			return;
		}
		fDist = Vector3.Distance(Camera.main.transform.position,transform.position);
		applicationManager.bAllowCamera = false;
  		measurement.Activate();
	}
	
	void OnMouseDrag()
	{
		if(!measurement.bCompleted)
		{
			return;
		}
		// The fallback is the cursor point at the distance recorded on press, measured from the
		// camera.
		Vector3 vRes = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,fDist));
		Vector3 vNormalXform = transform.up;
		Ray tmpRay = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x,Input.mousePosition.y,0));
		RaycastHit tmpHit = new RaycastHit();
		// Only hits within 100 units on hitLayerMask move the node onto a surface and take that
		// surface's normal.
		if( Physics.Raycast(tmpRay, out tmpHit, 100.0f, hitLayerMask) )
		{
			vRes = tmpHit.point;
			vNormalXform = tmpHit.normal;
		}
		// iIndex, set in CreateNode, picks the point to move.
		measurement.SetNode(iIndex,vRes,vNormalXform);
		measurement.Recalculate();
	}
	
	void OnMouseUp()
	{
		if(!measurement.bCompleted)
		{
			return;
		}
		fDist = Vector3.Distance(Camera.main.transform.position,transform.position);
		applicationManager.bAllowCamera = true;
	}
}

/*
 * One line or polygon measurement built from nodes placed on surfaces. CreateNode adds a point and
 * a child node object to two lists that share indices. Each Update resizes the nodes by camera
 * distance, recomputes the length or area and the midpoint, orients the label, and draws through
 * the main camera's LineRendererGL. Up to two nodes measure the distance between the first two
 * points; more nodes use MathUtility's polygon area. Awake registers the measurement with the
 * MeasurementManager, which makes it the current selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class Measurement : MonoBehaviour
{
	protected TextMesh textMesh;
	protected LineRendererGL lineRenderer;
	protected MeasurementManager measurementManager;
	/// <summary>
	/// points and measurementNodes are indexed in parallel. After CompleteMeasurement on a polygon,
	/// points keeps one more entry than measurementNodes.
	/// </summary>
	protected List<MeasurementNode> measurementNodes = new List<MeasurementNode>();
	protected List<SPoint> points = new List<SPoint>();
	
	protected Vector3 vCreationVec = Vector3.zero;
	
	public GameObject measurementNodePrefab;
	public Color cLineColor = Color.blue;
	public Color cActivatedColor = Color.red;
	public Color cAreaColor = Color.blue;
	private float fLineThickness = 0.1f;
	public bool bVisible = true;
	public bool bJoined = false;
	protected bool bSelected = false;
	public bool bCompleted = false;
	public float fMarkerSize = 0.2f;
	protected Vector3 vNextPos = Vector3.zero;
	protected Vector3 vCurrPos = Vector3.zero;
	private float area = 0.0f;
	private Vector3 midpoint = Vector3.zero;

	void Awake()
	{
		measurementManager = GameObject.Find("ApplicationManager").GetComponent<MeasurementManager>();
		measurementManager.AddMeasurement(this);
		textMesh = transform.FindChild("text").GetComponent<TextMesh>();
		lineRenderer = Camera.main.GetComponent<LineRendererGL>();
	}
	
	public virtual void CreateNode(Vector3 vPos, Vector3 vNorm)
	{
		GameObject goNode = Instantiate(measurementNodePrefab,Vector3.zero,Quaternion.identity) as GameObject;
		// Names are 1-based ("mnode1" for the first node), while iIndex is 0-based.
		goNode.name = "mnode"+(points.Count+1).ToString();
		MeasurementNode mnScriptInst = goNode.GetComponent<MeasurementNode>();
		mnScriptInst.measurement = this;
		mnScriptInst.iIndex = points.Count;
		
		SPoint s = new SPoint();
		s.vPos = vPos;
		s.vNorm = vNorm;
		points.Add(s);
		
		mnScriptInst.transform.position = vPos;
		mnScriptInst.transform.up = vNorm;
		measurementNodes.Add(mnScriptInst);
		goNode.transform.parent = transform;
	}
	
	void Update ()
	{
		if(!bVisible)
		{
			return;
		}
		
		if(points.Count > 1)
		{
			midpoint = GetMidpoint();
		}
		// Thickness is 1% of the camera distance to the midpoint, so 10 units gives 0.1. With
		// fewer than two points, the midpoint keeps its previous value.
		fLineThickness = Vector3.Distance(Camera.main.transform.position, midpoint)*0.01f;
		
		for(int i=0; i<measurementNodes.Count; ++i)
		{
			// Resize multiplies by camera distance, so markers keep a roughly constant screen
			// size.
			measurementNodes[i].Resize(fMarkerSize);
		}
		Recalculate();
		UpdateMeasurementUI();
		RenderMeasurement();
	}
	
	public void Activate()
	{	
		measurementManager.SelectMeasurement(this);
	}
	
	public void Destroy()
	{
		bVisible = false;
		measurementNodes.Clear();

		// Clearing bVisible stops Update from drawing during the 0.01 s before the object is
		// destroyed.
		Destroy(gameObject,0.01f);
	}
	
	public void ToggleVisible( bool a_bVisible )
	{
		bVisible = a_bVisible;
		for(int i=0; i<measurementNodes.Count; ++i)
		{
			measurementNodes[i].gameObject.SetActive(a_bVisible);
			// The label is toggled inside the loop, so it is left unchanged when there are no
			// nodes.
			textMesh.gameObject.SetActive(a_bVisible);
		}
	}
	
	public void ToggleSelected( bool a_bSelected )
	{		
		bSelected = a_bSelected;
		
	}	
	
	protected void UpdateMeasurementUI()
	{
		if(points.Count > 2) // 3 nodes + center, or the last node being the same as the first
		{
			// Area is scaled by 0.64 (0.8²), so an area of 10 shows "6.4M2". The "#.##" format
			// prints no digits for zero.
			textMesh.text = (area*0.8f*0.8f).ToString("#.##") + "M2";	
			Vector3 toCam = Camera.main.transform.position - textMesh.transform.position;
			textMesh.transform.rotation = Quaternion.LookRotation((toCam.normalized)*-1, Camera.main.transform.up);
			textMesh.transform.localScale = Vector3.one * fLineThickness * 0.75f;
			textMesh.transform.position = midpoint + (Vector3.up*0.1f);
		}
		else if(points.Count == 2)
		{
			// Length is scaled by 0.8, so 2.5 shows "2M".
			textMesh.text = (area*0.8f).ToString("#.##") + "M";	
			Vector3 toCam = Camera.main.transform.position - textMesh.transform.position;
			textMesh.transform.rotation = Quaternion.LookRotation((toCam.normalized)*-1, Camera.main.transform.up);
			textMesh.transform.localScale = Vector3.one * fLineThickness * 0.75f;
			textMesh.transform.position = midpoint + (Vector3.up*0.1f);
		}
	}
	
	protected virtual void RenderMeasurement()
	{
		Color cLineChosen = bSelected ? cActivatedColor : cLineColor;
		Vector3 vTest = Vector3.zero;
		Vector3 vTest2 = Vector3.zero;
		// Draws one segment per consecutive pair of points; fewer than two points draws nothing.
		for(int i=0; i<points.Count-1; ++i)
		{
			vTest = points[i+1].vPos;
			vTest2 = points[i].vPos;
			lineRenderer.DrawLine(vTest2,vTest,cLineChosen,cLineChosen, (midpoint-Camera.main.transform.position).normalized, fLineThickness);
		}
		
		// The closing segment from the last point to the first is drawn only for joined shapes
		// with more than two nodes.
		if(measurementNodes.Count > 2 && bJoined) // 3 nodes + center, or the last node being the same as the first
		{
			lineRenderer.DrawLine(points[0].vPos, points[points.Count-1].vPos, cLineChosen, cLineChosen, (midpoint-Camera.main.transform.position).normalized, fLineThickness);
		}
		
		if(measurementNodes.Count > 2) // 3 nodes + center, or the last node being the same as the first
		{
			lineRenderer.DrawPolygon(points, cAreaColor);
		}
	}
	
	public void SetNode(int a_index, Vector3 a_vPos, Vector3 a_vNorm)
	{
		// Updates the same index in both parallel lists, with no bounds check.
		points[a_index].vPos = a_vPos;
		points[a_index].vNorm = a_vNorm;
		measurementNodes[a_index].transform.position = a_vPos;
		measurementNodes[a_index].transform.up = a_vNorm;
	}
	
	public MeasurementNode GetNode(int a_index)
	{
		// Returns null past the end; negative indices are not checked.
		if(measurementNodes.Count <= a_index)
		{
			return null;
		}		
		return measurementNodes[a_index];
	}
	
	public Vector3 GetFirstNode()
	{
		return measurementNodes[0].transform.position;
	}
	
	public Vector3 GetLastNode()
	{
		return measurementNodes[measurementNodes.Count-1].transform.position;
	}
	
	public Vector3 GetMidpoint()
	{
		// Needs at least one node; with exactly one, the midpoint is that node's position.
		if(measurementNodes.Count < 2)
		{
			return GetNode(0).transform.position;
		}
		if(measurementNodes.Count == 2)
		{
			return GetLastNode()-((GetLastNode()-GetFirstNode())*0.5f);
		}
		// With three or more nodes, this returns the midpoint between nodes 0 and 2. For example,
		// (0,0,0) and (2,0,2) give (1,0,1).
		return GetNode(2).transform.position-((GetNode(2).transform.position-GetNode(0).transform.position)*0.5f);
	}
	
	private Vector3 GetPerpindicularVector(Vector3 V1, Vector3 vNormal)
	{
		return Vector3.Cross(V1, vNormal);	
	}
	
	public void CompleteMeasurement()
	{
		// The last node object is destroyed after 0.5 s and removed from measurementNodes, but its
		// entry in points stays and is included in the area.
		if(measurementNodes.Count > 2)
		{
			Destroy(measurementNodes[measurementNodes.Count-1].gameObject,0.5f);
			measurementNodes.RemoveAt(measurementNodes.Count-1);
			List<Vector3> vertices = new List<Vector3>();
			for(int i=0; i<points.Count; ++i)
			{
				vertices.Add(points[i].vPos);
			}
			midpoint = MathUtility.FindCenterOfPoints(vertices);
			area = MathUtility.FindSignedAreaOfPolygon(vertices);
		}
		else
		{
			area = CalculateLength();
			midpoint = GetMidpoint();
		}
		bCompleted = true;
		
		UpdateMeasurementUI();
	}
	
	public void Recalculate()
	{
		// Same calculation as CompleteMeasurement without removing a node; it runs every Update
		// and on each drag.
		if(measurementNodes.Count > 2)
		{	
			List<Vector3> vertices = new List<Vector3>();
			for(int i=0; i<points.Count; ++i)
			{
				vertices.Add(points[i].vPos);
			}
			midpoint = MathUtility.FindCenterOfPoints(vertices);
			area = MathUtility.FindSignedAreaOfPolygon(vertices);
		}
		else
		{
			area = CalculateLength();
			midpoint = GetMidpoint();
		}
	}
	
	private float CalculateArea()
	{
		// Applies the shoelace formula to node positions in the XZ plane, scaled by 25 and made
		// positive. A unit square gives 2 / 2 × 25 = 25.
		int i,j;
		float startArea = 0.0f;
		for(i=0; i<measurementNodes.Count; ++i)
		{
			j = (i+1)%measurementNodes.Count;
			startArea += measurementNodes[i].transform.position.x * measurementNodes[j].transform.position.z;
			startArea -= measurementNodes[i].transform.position.z * measurementNodes[j].transform.position.x;
		}
		startArea /= 2.0f;
		startArea *= 25.0f;
		return (startArea < 0 ? -startArea : startArea);
	}
	
	private float CalculateLength()
	{
		// Returns zero with fewer than two points; otherwise only the first two points count.
		if(points.Count < 2)
		{
			return 0.0f;
		}
		return Vector3.Distance(points[0].vPos, points[1].vPos);
	}
}

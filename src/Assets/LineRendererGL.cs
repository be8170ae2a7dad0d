/*
 * Queues coloured lines and convex polygons during the frame and draws them as immediate-mode GL
 * triangles in OnPostRender, then empties both queues. Callers use DrawLine and DrawPolygon. All
 * queued lines are drawn first: DrawBlendedLine splits each into iLineSegments coloured pieces,
 * and DrawThickLine turns each piece into a two-triangle quad. Each polygon is then fanned into
 * triangles. Because the queues are cleared after drawing, a shape must be queued again every
 * frame to stay visible.
 */
using System.Collections.Generic;
using UnityEngine;

public class SPoint
{
	public Vector3 vPos;
	public Vector3 vNorm;
}

struct SLine
{
	public Vector3 P1,P2;
	public Color C1,C2;
	public float width;
	public Vector3 vNormal;

	public SLine(Vector3 aP1,Vector3 aP2,Color aC1,Color aC2, Vector3 a_vNormal, float awidth)
	{
		P1 = aP1;
		P2 = aP2;
		C1 = aC1;
		C2 = aC2;
		width = awidth;
		vNormal = a_vNormal;
	}
}
public class LineRendererGL : MonoBehaviour 
{
	public Material lineMaterial;  
	public float width = 0.06f;
	/// <summary>
	/// Pieces per blended line; each piece adds two triangles, so one line costs 2*iLineSegments
	/// triangles.
	/// </summary>
	public int iLineSegments = 20;
	private List<SLine> lines = new List<SLine>();
	private List<SPolygon> polygons = new List<SPolygon>();

	public void CreateLineMaterial() {  
		if (!lineMaterial) {  
			// The shader is alpha-blended, writes no depth and culls no faces, so the quads show
			// from both sides.
			lineMaterial = new Material("Shader \"Lines/Colored Blended\" {" +  
			                            "SubShader { Pass { " +  
			                            "    Blend SrcAlpha OneMinusSrcAlpha " +  
			                            "    ZWrite Off Cull Off Fog { Mode Off } " +  
			                            "    BindChannels {" +  
			                            "      Bind \"vertex\", vertex Bind \"color\", color }" +  
			                            "} } }");  
		}  
	}    
    
	private void Start() {  
		if (!lineMaterial) {  
			CreateLineMaterial();  
		}  
	}  
    
	// Will be called after a scene is fully rendered:  
	private void OnPostRender() 
	{  
		// Draw lines  
		lineMaterial.SetPass(0);  
		
		GL.PushMatrix();  
		GL.Begin(GL.TRIANGLES);  

		for (int i = 0; i < lines.Count; i++)
		{
			DrawBlendedLine(lines[i].P1,lines[i].P2,lines[i].C1,lines[i].C2,lines[i].vNormal,lines[i].width);
		}

		
		GL.End();  
		GL.PopMatrix();  

		// Clearing here makes each queued line last exactly one frame.
		lines.Clear();


		GL.PushMatrix();  
		GL.Begin(GL.TRIANGLES);  
		
		for (int i = 0; i < polygons.Count; i++)
		{
			DrawQueuedPolygon(polygons[i]);
		}
		
		GL.End();  
		GL.PopMatrix();
		polygons.Clear();
	}  

	void DrawQueuedPolygon(SPolygon a_polygon)
	{
		//DRAWS A PLOYGON CONVEX
		
		
		
		Vector3 V1;
		Vector3 V2;
		Vector3 V3 = Vector3.zero;
		int i = a_polygon.points.Count;

		int iTotal = i - Mathf.FloorToInt(i/2);
		// Fans out from point 0, so n points give n-2 triangles. For example, 5 points give
		// (0,1,2), (0,2,3) and (0,3,4); fewer than 3 points draw nothing.
		for (int j = 0; j < i-2; j++)
		{
			V1 = a_polygon.points[0].vPos;
			V2 = a_polygon.points[j+1].vPos;
			V3 = a_polygon.points[j+2].vPos;
			
			GL.Color(a_polygon.color);
			GL.Vertex3(V1.x, V1.y, V1.z);
			GL.Vertex3(V2.x, V2.y, V2.z);
			GL.Vertex3(V3.x, V3.y, V3.z);
		}
		
		
		
	}




	public void DrawPolygon(List<SPoint> aPoints, Color a_color)
	{
		SPolygon polygon;

		polygon = new SPolygon();
		// Keeps the caller's list itself rather than a copy, so edits made to it before the next
		// render change what gets drawn.
		polygon.points = aPoints;
		polygon.color = a_color;

		polygons.Add(polygon);
	}

	public void DrawLine(Vector3 a_P1,Vector3 a_P2, Color a_C1, Color a_C2,Vector3 a_vNormal, float a_width)
	{
		SLine newLine = new SLine(a_P1,a_P2,a_C1,a_C2,a_vNormal,a_width);
		lines.Add (newLine);



	}
	
	// Draw a line from P1 to P2  
	void DrawLine(Vector3 P1, Vector3 P2)  
	{  
		GL.Vertex3(P1.x,P1.y,P1.z);  
		GL.Vertex3(P2.x,P2.y,P2.z);  
	}  

    // Draw a line from P1 to P2 with width  
    void DrawThickLine(Vector3 P1, Vector3 P2, Vector3 a_vNormal, float width = .02f)
    {
		// The offset is width on each side, so the band is 2*width thick. If the segment is
		// parallel to a_vNormal, the cross product is zero and the band collapses.
		Vector3 up = GetPerpindicularVector(P2 - P1,a_vNormal).normalized * width;
		Vector3 side1_1 = P1 - up;
        Vector3 side1_2 = P1 + up;
        Vector3 side2_1 = P2 - up;
        Vector3 side2_2 = P2 + up;
        
        // These two triangles together cover the quad spanned by the four corners.
        GL.Vertex3(side1_1.x, side1_1.y, side1_1.z);
        GL.Vertex3(side1_2.x, side1_2.y, side1_2.z);
        GL.Vertex3(side2_1.x, side2_1.y, side2_1.z);

		GL.Vertex3(side1_2.x, side1_2.y, side1_2.z);
        GL.Vertex3(side2_2.x, side2_2.y, side2_2.z);
        GL.Vertex3(side2_1.x, side2_1.y, side2_1.z);

    }

	void DrawBlendedLine(Vector3 P1, Vector3 P2,Color a_currColor,Color a_nextColor, Vector3 a_vNormal, float width = .02f)
	{
		Color color1 = a_currColor;
		Color color2 = a_nextColor;
		Vector3 direction = P2 - P1;
		float targetMagnitude = direction.magnitude;
		direction.Normalize();
		Vector3 currPos = P1;
		Vector3 nextPos = P2;
		for (int x = 0; x < iLineSegments; ++x)
		{
			
			// Piece x is tinted x/iLineSegments of the way toward a_nextColor, so with 20 pieces
			// the blend runs 0, 0.05, ... 0.95.
			GL.Color(Color.Lerp(color1,color2,x*1f/(iLineSegments*1f)));
			// Each end point is computed from P1 rather than accumulated, so the last piece ends
			// at P2 up to float rounding.
			nextPos = P1 + (direction * (targetMagnitude/(iLineSegments*1f)) * (x+1));

			DrawThickLine(currPos,nextPos,a_vNormal,width);

			currPos = nextPos;
		}
		
	}
	
	Vector3 GetPerpindicularVector(Vector3 V1, Vector3 vNormal)
	{
		return Vector3.Cross(V1,vNormal);
	}
	
	
	
}

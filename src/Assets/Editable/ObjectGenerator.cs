/*
 * Lets the user draw a polygon by clicking and turns it into a flat mesh object facing the camera.
 * Pressing Y starts recording, and each left click then adds a point in camera-local space at
 * depth 2. Clicking near the first point or pressing U closes the shape. StopRecording fixes the
 * winding, recentres the points and stores them in vertices2D. CreateObject and CreateMesh then
 * read vertices2D to place the object and triangulate its mesh. While recording, RenderPoints
 * draws the outline every frame through the main camera's LineRendererGL.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectGenerator : MonoBehaviour {

    LineRendererGL lineRenderer;

    public List<Vector2> vertexList = new List<Vector2>();
    /// <summary>
    /// Centred polygon points written by StopRecording and read by CreateMesh, so they must be
    /// filled before CreateObject runs.
    /// </summary>
    Vector2[] vertices2D;

    public GameObject m_objectPrefab;

    bool bRecording;
    bool bWaiting;

    GameObject oNewestObject;

	void Start () {
        lineRenderer = Camera.main.GetComponent<LineRendererGL>();
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Y))
        {
            StartRecording();
        }
        if (Input.GetKeyDown(KeyCode.U))
        {
            StopRecording();
        }

        if (bRecording)
        {
            RecordInput();
        }
	}

    public void StartRecording()
    {
        bRecording = true;
        bWaiting = true;
    }

    void RecordInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The screen point is pushed 2 units in front of the camera and then taken into
            // camera-local space, so x and y lie in a plane parallel to the view.
            Vector3 mouseLocation = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 2));
            Vector3 inputPoint = Camera.main.transform.InverseTransformPoint(mouseLocation);
            
            // Once a point exists, a click less than 1 unit from the first point closes the shape
            // instead of adding a point; e.g. first point (0,0) and a click at (0.5,0.3) gives a
            // distance of about 0.58 and closes.
            if (vertexList.Count != 0 && Vector2.Distance(new Vector2(inputPoint.x, inputPoint.y), vertexList[0]) < 1)
            {
                StopRecording();
                return;
            }

            vertexList.Add(new Vector2(inputPoint.x, inputPoint.y));
        }

        // Called every recording frame, not only on clicks, so the last segment follows the
        // cursor.
        RenderPoints();
    }

    void StopRecording()
    {
        // Fewer than 3 points cannot enclose an area, so the points are discarded and nothing is
        // created.
        if (vertexList.Count < 3)
        {
            CancelRecording();
            return;
        }
        
        vertices2D = new Vector2[vertexList.Count];

        // Reverses the list when MathUtility reports a positive signed area, so the triangulator
        // always receives one winding.
        if (MathUtility.FindSignedAreaOfPolygon(vertexList) > 0)
        {
            vertexList.Reverse();
        }

        Vector2 centrePoint = MathUtility.FindCenterOfPoints(vertexList);
        // Points become offsets from the centre, so the mesh pivot matches the object position set
        // from that same centre.
        for (int i = 0; i < vertexList.Count; i++)
        {
            vertices2D[i] = vertexList[i] - centrePoint;
        }

        // Clearing after the copy lets the next recording start from an empty list.
        vertexList.Clear();
        CreateObject(centrePoint);
        bRecording = false;
    }

    void CancelRecording()
    {
        vertexList.Clear();
        bRecording = false;
    }

    GameObject CreateObject(Vector2 a_vCenterPoint)
    {
        GameObject prefab = m_objectPrefab;
        GameObject _object = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
        // Maps the centre back to world space at the same depth of 2 used when sampling clicks.
        _object.transform.position = Camera.main.transform.TransformPoint(new Vector3(a_vCenterPoint.x, a_vCenterPoint.y, 2));
        // Points the object's forward axis back toward the camera, so its local XY plane faces the
        // viewer.
        _object.transform.rotation = Quaternion.LookRotation(Camera.main.transform.forward * -1);
        CreateMesh(_object.transform.gameObject);

        return _object;
    }

    void CreateMesh(GameObject a_meshObject)
    {
        Triangulator tr = new Triangulator(vertices2D);
        int[] indices = tr.Triangulate();

        Vector2[] uvs = new Vector2[vertices2D.Length];

        Vector3[] vertices = new Vector3[vertices2D.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i] = new Vector3(vertices2D[i].x, vertices2D[i].y, 0);
            // Every UV is (0,0), so a texture samples a single texel across the whole mesh.
            uvs[i] = new Vector2(0, 0);
        }

        Mesh msh = new Mesh();
        msh.vertices = vertices;
        msh.triangles = indices;
        msh.uv = uvs;
        msh.RecalculateNormals();
        msh.RecalculateBounds();

        // The prefab must carry a MeshFilter, or this line fails.
        MeshFilter meshFilter = a_meshObject.GetComponent<MeshFilter>();
        meshFilter.mesh = msh;
    }

    void CreateCollider(GameObject a_colliderObject)
    {

    }

    void RenderPoints()
    {
        if (vertexList.Count == 0)
        {
            return;
        }
        

        // Joins each pair of consecutive points; with one point the loop draws nothing.
        for (int i = 0; i < vertexList.Count - 1; i++)
        {
            Vector3 point1 = Camera.main.transform.TransformPoint(new Vector3(vertexList[i].x, vertexList[i].y, 2));
            Vector3 point2 = Camera.main.transform.TransformPoint(new Vector3(vertexList[i + 1].x, vertexList[i + 1].y, 2));

            lineRenderer.DrawLine(point1, point2, Color.red, Color.red, Vector3.forward * -1, 0.01f);
        }

        // mouseLocation is already in world space, while the last stored point must first be taken
        // back out of camera-local space.
        Vector3 mouseLocation = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 2));
        Vector3 point3 = Camera.main.transform.TransformPoint(new Vector3(vertexList[vertexList.Count - 1].x, vertexList[vertexList.Count - 1].y, 2));
        lineRenderer.DrawLine(point3, mouseLocation, Color.red, Color.red, Vector3.up, 0.01f);
    }
}

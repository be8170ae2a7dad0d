/*
 * Lets the user place measurement points on scene geometry by raycasting from the mouse position.
 * HandleMeasureEvent starts a line, area or square measurement through SetState, which sets the
 * vertex limit, turns off camera control, highlights the matching button and calls StartRecording.
 * Update then ignores input until the next left-button release, sends clicks to UpdateLineInput or
 * UpdateSquareInput, and each frame moves the node at iCurr to the cursor hit through
 * SetCastPosition. Recording ends in StopRecording, which completes the measurement, or
 * CancelRecording, which destroys it; both give camera control back and disable the tool collider.
 * bRecording, m_currMeasurement and iCurr are the state these methods share.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeasurementTool : UserTool
{
    protected LineRendererGL lineRenderer;
    public MeasurementManager measurementManager;
    /// <summary>
    /// True while a measurement is being built; it gates Update's input handling and makes the
    /// start events and StartRecording ignore new requests.
    /// </summary>
    protected bool bRecording;
    /// <summary>
    /// Set when recording starts and cleared by the next left-button release; until then Update
    /// returns before reading any input.
    /// </summary>
    protected bool bWaiting;
    public GameObject measurementPrefab;
    public LayerMask hitLayerMask;
    protected Measurement m_currMeasurement;

    /// <summary>
    /// Index of the node in m_currMeasurement that follows the cursor; it is the node the next
    /// click fixes.
    /// </summary>
    protected int iCurr;

    public eMeasureToolState eToolState;

    public List<Vector3> vertexList = new List<Vector3>();
    public List<Vector3> normalList = new List<Vector3>();
    public bool bLineMeasure = true;
    /// <summary>
    /// When true, line input stops recording as soon as node iMaxVerts - 1 is clicked; LINE sets 2,
    /// so the second click ends it.
    /// </summary>
    private bool bSetVerts = false;
    private int iMaxVerts = 4;
    public bool bVisible = true;

    /// <summary>
    /// Distance within which a cursor hit snaps to node 0, and within which a clicked node closes
    /// the line or area.
    /// </summary>
    public float fLoopThreshold = 0.05f;
    public float fSnapThreshold = 0.2f; 

    protected virtual void Start()
    {
        lineRenderer = Camera.main.GetComponent<LineRendererGL>();
        applicationManager = GameObject.Find ("ApplicationManager").GetComponent<ApplicationManager> ();
        measurementManager = GameObject.Find ("ApplicationManager").GetComponent<MeasurementManager> ();
    }

    protected virtual void Update()
    {
        // While not recording, all three measure buttons are deactivated on every frame.
        if (bRecording)
        {
            if (bWaiting)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    bWaiting = false;
                }

                return;
            }

            // Square mode reads the button press, while line and area modes read the release.
            if (eToolState != eMeasureToolState.SQUARE)
            {
                UpdateLineInput();
            }
            else
            {
                UpdateSquareInput();
            }

            // Checked again because the input handler may have just stopped recording and set
            // m_currMeasurement to null.
            if (bRecording)
            {
                UpdateCurrentNode();
            }
        }
        else
        {
            applicationManager.uiManager.DeactivateButton(applicationManager.uiManager.btnMeasureArea);
            applicationManager.uiManager.DeactivateButton(applicationManager.uiManager.btnMeasureLine);
            applicationManager.uiManager.DeactivateButton(applicationManager.uiManager.btnMeasureBox);
        }
    }

    public override bool StartTool()
    {
        return true;
    }
    public override bool EndTool()
    {
        return true;
    }

    /// <summary>
    /// Creates the measurement with one node at Vector3.one * 1000; SetCastPosition moves it to the
    /// cursor hit on later frames whenever the ray hits.
    /// </summary>
    protected virtual void StartRecording()
    {
        if (bRecording)
        {
            return;
        }

        bRecording = true;
        bWaiting = true;

        m_currMeasurement = CreateMeasurement();
        m_currMeasurement.CreateNode(Vector3.one * 1000f, Vector3.up);

        iCurr = 0;
        
    }

    /// <summary>
    /// On a left-button release outside the UI, fixes the current node at the hit and then either
    /// stops or appends the next node. Example for LINE (iMaxVerts 2): the first click at iCurr 0
    /// adds node 1 and sets iCurr to 1; the second click finds iCurr == 1 == 2 - 1 and stops. AREA
    /// has bSetVerts false, so only a node within fLoopThreshold of node 0 ends it.
    /// </summary>
    protected virtual void UpdateLineInput()
    {
        if (Input.GetMouseButtonUp(0) && !applicationManager.IsPositionOverUI(Input.mousePosition))
        {
            if (Input.mousePosition != Vector3.zero)
            {
                SetCastPosition(Input.mousePosition, m_currMeasurement, iCurr);
            }

            // Node 0 is skipped, since it would always be at distance zero from itself.
            if (iCurr != 0)
            {
                float fDist = Vector3.Distance(m_currMeasurement.GetNode(0).transform.position, m_currMeasurement.GetNode(iCurr).transform.position);
                if (fDist < fLoopThreshold)
                {
                    StopRecording();

                    return;
                }
            }
            if (bSetVerts && iCurr == iMaxVerts - 1)
            {
                StopRecording();

                return;
            }

            m_currMeasurement.CreateNode(Vector3.one * 1000f, Vector3.up);

            iCurr++;
        }
    }
    /// <summary>
    /// The first press fixes node 0 and adds nodes 1 to 3, with iCurr set to 2 so that node 2
    /// follows the cursor as the opposite corner; the second press stops recording.
    /// </summary>
    protected virtual void UpdateSquareInput()
    {
        bool bClosed = false;
        if (Input.GetMouseButtonDown(0) && !applicationManager.IsPositionOverUI(Input.mousePosition))
        {
            if (Input.mousePosition != Vector3.zero)
            {
                SetCastPosition(Input.mousePosition, m_currMeasurement, iCurr);
            }

            if (iCurr == 0)
            {
                m_currMeasurement.CreateNode(Vector3.zero, Vector3.up);

                m_currMeasurement.CreateNode(Vector3.zero, Vector3.up);

                m_currMeasurement.CreateNode(Vector3.zero, Vector3.up);

                iCurr += 2;
            }
            else
            {
                bClosed = true;
            }
        }

        // Once node 2 exists, nodes 1 and 3 are rebuilt every frame in the z plane of node 0.
        // Example: node 0 at (0,0,5) and node 2 at (3,2,7) give node 1 at (3,0,5) and node 3 at
        // (0,2,5). This runs before StopRecording, so the corners are final when the measurement
        // completes.
        if (iCurr > 1)
        {
            Vector3 tempVec = Vector3.zero;
            tempVec.x = m_currMeasurement.GetNode(2).transform.position.x;
            tempVec.y = m_currMeasurement.GetNode(0).transform.position.y;
            tempVec.z = m_currMeasurement.GetNode(0).transform.position.z;

            m_currMeasurement.SetNode(1, tempVec, m_currMeasurement.GetNode(0).transform.forward); 

            tempVec = Vector3.zero;
            tempVec.x = m_currMeasurement.GetNode(0).transform.position.x;
            tempVec.y = m_currMeasurement.GetNode(2).transform.position.y;
            tempVec.z = m_currMeasurement.GetNode(0).transform.position.z;

            m_currMeasurement.SetNode(3, tempVec, m_currMeasurement.GetNode(0).transform.forward);
        }

        if (bClosed)
        {
            StopRecording();
        }
    }

    /// <summary>
    /// Completes the measurement and drops the reference, so the next StartRecording builds a new
    /// one.
    /// </summary>
    protected virtual void StopRecording()
    {
        bRecording = false;
        applicationManager.bAllowCamera = true;
        m_currMeasurement.CompleteMeasurement();
        m_currMeasurement = null;

        applicationManager.uiManager.toolCollider.enabled = false;
    }

    protected virtual Measurement CreateMeasurement()
    {
        GameObject obj = Instantiate(measurementPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        Measurement measurement = obj.GetComponent<Measurement>();

        return measurement;
    }

    /// <summary>
    /// Unlike StopRecording, this calls the measurement's own Destroy and then removes its
    /// GameObject.
    /// </summary>
    protected virtual void CancelRecording()
    {
        bRecording = false;
        applicationManager.bAllowCamera = true;
        m_currMeasurement.Destroy();
        Destroy(m_currMeasurement.gameObject);
        m_currMeasurement = null;

        applicationManager.uiManager.toolCollider.enabled = false;
    }

    protected virtual void UpdateCurrentNode()
    {
        if (Input.mousePosition != Vector3.zero)
        {
            SetCastPosition(Input.mousePosition, m_currMeasurement, iCurr);
        }       
    }

    /// <summary>
    /// Casts up to 100000 units against hitLayerMask. When nothing is hit, the node keeps its
    /// position.
    /// </summary>
    protected void SetCastPosition(Vector3 a_screenPos, Measurement a_measurement, int a_nodeIndex)
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(a_screenPos.x, a_screenPos.y, 0));
        RaycastHit hit = new RaycastHit();

        if (Physics.Raycast(ray, out hit, 100000f, hitLayerMask))
        {
            Vector3 newVec = hit.point;
            // Nodes other than node 0 snap onto node 0 when the hit is within fLoopThreshold,
            // which lets UpdateLineInput detect the closed loop.
            if (a_nodeIndex != 0 && Vector3.Distance(hit.point, a_measurement.GetNode(0).transform.position) < fLoopThreshold)
            {
                newVec = a_measurement.GetNode(0).transform.position;
            }

            // The node is lifted 0.04 units along the surface normal.
            a_measurement.SetNode(a_nodeIndex, newVec + (hit.normal.normalized * 0.04f), hit.normal);            
        }
    }

    public override void HandleEvent(ViewerEvent a_event)
    {
        switch (a_event)
        {

        }
    }

    /// <summary>
    /// Start events are ignored while a recording is in progress. HIDE hides the measurements
    /// before cancelling, SHOW cancels before showing, and CANCEL removes the in-progress
    /// measurement or, when idle, asks the manager to destroy its current one.
    /// </summary>
    public void HandleMeasureEvent(eMeasureEvent a_event)
    {
        switch (a_event)
        {
            case eMeasureEvent.STARTAREA:
                if (!bRecording)
                {
                    SetState(eMeasureToolState.AREA);
                    measurementManager.ToggleVisible(true);
                }

                break;
            case eMeasureEvent.STARTLINE:
                if (!bRecording)
                {
                    SetState(eMeasureToolState.LINE);
                    measurementManager.ToggleVisible(true);
                }

                break;
            case eMeasureEvent.STARTSQUARE:
                if (!bRecording)
                {
                    SetState(eMeasureToolState.SQUARE);
                    measurementManager.ToggleVisible(true);
                }

                break;
            case eMeasureEvent.HIDE:
                measurementManager.ToggleVisible(false);
                if (bRecording)
                {
                    CancelRecording();
                }
                break;
            case eMeasureEvent.SHOW:
                if (bRecording)
                {
                    CancelRecording();
                }
                measurementManager.ToggleVisible(true);
                break;
            case eMeasureEvent.CANCEL:
                if (bRecording)
                {
                    CancelRecording();
                }
                else
                {
                    measurementManager.DestroyCurrentMeasurement();
                }
                break;


        }
    }

    /// <summary>
    /// LINE and AREA enable the tool collider, while SQUARE leaves it as it is. Square input never
    /// reads bSetVerts or iMaxVerts. NONE only stores the state.
    /// </summary>
    public void SetState(eMeasureToolState a_toolState)
    {
        eToolState = a_toolState;

        switch (eToolState)
        {
            case eMeasureToolState.LINE:
                bSetVerts = true;
                iMaxVerts = 2;
                applicationManager.bAllowCamera = false;
                applicationManager.uiManager.ActivateButton(applicationManager.uiManager.btnMeasureLine);
                applicationManager.uiManager.toolCollider.enabled = true;
                StartRecording();
                break;
            case eMeasureToolState.AREA:
                bSetVerts = false;
                // With bSetVerts false this limit is never read, so an area takes any number of
                // nodes.
                iMaxVerts = 0;
                applicationManager.bAllowCamera = false;
                applicationManager.uiManager.ActivateButton(applicationManager.uiManager.btnMeasureArea);
                applicationManager.uiManager.toolCollider.enabled = true;
                StartRecording();
                break;
            case eMeasureToolState.SQUARE:
                bSetVerts = true;
                iMaxVerts = 4;
                applicationManager.bAllowCamera = false;
                applicationManager.uiManager.ActivateButton(applicationManager.uiManager.btnMeasureBox);
                StartRecording();
                break;
            case eMeasureToolState.NONE:
                break;
        }
    }

}

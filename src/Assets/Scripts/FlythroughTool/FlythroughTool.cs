/*
 * Records which room (bedroom, kitchen or bathroom) the flythrough is set to while the tool is
 * enabled. Room changes come from the M, N and B keys in Update and from button events in
 * HandleCameraEvent, and both routes end in SetState, which stores the room. StartTool looks up
 * the camera and property managers on every start and enables the per-frame key polling.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlythroughTool : UserTool
{
	public List<FlythroughNode> flyNodes = new List<FlythroughNode>();
    public eFlyToolState eToolState;
    int iCurrLevel;

    CameraManager cameraManager;
    PropertyManager propertyManager;

	void Update () {
        if (!bEnabled) return;


        // Hotkeys
        if (Input.GetKeyDown(KeyCode.M))
            SetState(eFlyToolState.BEDROOM);
        // Unlike button events, a key press calls SetState even when that room is already
        // selected.
        if (Input.GetKeyDown(KeyCode.N))
            SetState(eFlyToolState.KITCHEN);
		if (Input.GetKeyDown(KeyCode.B))
			SetState(eFlyToolState.BATHROOM);



	}

	public override bool StartTool()
	{
        base.StartTool();

        cameraManager = Camera.main.GetComponent<CameraManager>();
        propertyManager = GameObject.Find("ApplicationManager").GetComponent<PropertyManager>();
        
        // Update returns early until this flag is set, so the hotkeys work only between StartTool
        // and EndTool.
        bEnabled = true;
        return true;
	}

    public override bool EndTool()
    {
        base.EndTool();
        
        bEnabled = false;
        return true;
    }

    public void SetState(eFlyToolState a_toolState)
    {
        eToolState = a_toolState;

        switch (eToolState)
        {
            case eFlyToolState.BEDROOM:

                break;

            case eFlyToolState.KITCHEN:

                break;

			case eFlyToolState.BATHROOM:

                break;
        }
    }

    public override void HandleEvent(ViewerEvent a_event)
    {
        switch (a_event)
        {

        }
    }

    public void HandleCameraEvent( eFlyEvent a_event )
    {
        switch (a_event)
        {
            case eFlyEvent.BEDROOM:
                // Button events call SetState only for a room that is not already current.
                if (eToolState != eFlyToolState.BEDROOM)
                    SetState(eFlyToolState.BEDROOM);
                break;
            case eFlyEvent.KITCHEN:
                if (eToolState != eFlyToolState.KITCHEN)
                    SetState(eFlyToolState.KITCHEN);
                break;
            case eFlyEvent.BATHROOM:
                if (eToolState != eFlyToolState.BATHROOM)
                    SetState(eFlyToolState.BATHROOM);
                break;
        }
    }
}

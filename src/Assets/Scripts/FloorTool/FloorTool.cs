/*
 * Selects which floor of the current property is active and shown. SetState passes a zero-based
 * floor index to the property manager and raises FLOORCHANGE, which this tool's HandleEvent and
 * CameraTool both handle. States for floors the property lacks are rejected and the previous state
 * is restored. Button presses arrive through HandleFloorEvent, and Start selects the first floor.
 */
using UnityEngine;

public class FloorTool : UserTool
{
    public eFloorToolState eToolState;
    CameraManager cameraManager;
    PropertyManager propertyManager;
    public GameObject SCANN3DUI;

	void Start () {
        cameraManager = Camera.main.GetComponent<CameraManager>();
        propertyManager = GameObject.Find("ApplicationManager").GetComponent<PropertyManager>();



        // Start always begins on the first floor, which also triggers a FLOORCHANGE.
        SetState(eFloorToolState.FLOOR1);
	}

    void Update()
    {
        if (!bEnabled) return;
    }

	public override bool StartTool()
	{
        base.StartTool();
        bEnabled = true;
        return true;
	}

    public override bool EndTool()
    {
        base.EndTool();
        bEnabled = false;
        return true;
    }

    public void SetState(eFloorToolState a_toolState)
    {
        // The previous state is kept so a rejected floor can be undone.
        eFloorToolState ePrevState = eToolState;
        eToolState = a_toolState;

        switch (eToolState)
        {
            case eFloorToolState.FLOOR1:
                // Tell propertyManager that level 1 is activated
                propertyManager.SetFloor(0);
                applicationManager.HandleEvent(ViewerEvent.FLOORCHANGE);
                break;
            case eFloorToolState.FLOOR2:

                // Floor 2 needs at least two floors. Otherwise the state reverts and no event is
                // raised, so a one-floor property stays on FLOOR1.
                if (propertyManager.currentProperty.floorCount < 2)
                {
                    eToolState = ePrevState;
                    return;
                }

                propertyManager.SetFloor(1);
                applicationManager.HandleEvent(ViewerEvent.FLOORCHANGE);

                break;
            case eFloorToolState.FLOOR3:

                if (propertyManager.currentProperty.floorCount < 3)
                {
                    eToolState = ePrevState;
                    return;
                }

                propertyManager.SetFloor(2);
                applicationManager.HandleEvent(ViewerEvent.FLOORCHANGE);

                break;

        }
    }

    public override void HandleEvent( ViewerEvent a_event)
    {
        switch (a_event)
        {
            case ViewerEvent.FLOORCHANGE:
                // Renders only the active floor, so the other floors drop out of view.
                applicationManager.propertyManager.RenderFloorSolo(propertyManager.GetActiveFloorID());
                break;
        }
    }
    
    public void HandleFloorEvent(eFloorEvent a_event )
    {
        switch (a_event)
        {
            case eFloorEvent.FLOOR1:
                // Buttons for the floor that is already selected do nothing.
                if (eToolState != eFloorToolState.FLOOR1) SetState(eFloorToolState.FLOOR1);
                break;
            case eFloorEvent.FLOOR2:
                if (eToolState != eFloorToolState.FLOOR2) SetState(eFloorToolState.FLOOR2);
                break;
            case eFloorEvent.FLOOR3:
                if (eToolState != eFloorToolState.FLOOR3) SetState(eFloorToolState.FLOOR3);
                break;
            case eFloorEvent.TOGGLE:
                // Toggle does nothing for a one-floor property, swaps between floors 1 and 2
                // otherwise, and leaves FLOOR3 unchanged.
                if (propertyManager.currentProperty.floorCount == 1) return;

                if (eToolState == eFloorToolState.FLOOR1)
                    SetState(eFloorToolState.FLOOR2);
                else if (eToolState == eFloorToolState.FLOOR2)
                    SetState(eFloorToolState.FLOOR1);
                break;

        }
    }
}

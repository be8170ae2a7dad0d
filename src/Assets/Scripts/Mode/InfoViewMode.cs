/*
 * On start, shows the property's information object and solos the active floor; on end, hides the
 * information again. A help overlay shows for five seconds on the first run.
 */
using UnityEngine;

public class InfoViewMode : BaseMode
{
	public CameraTool cameraTool;
    public PropertyManager propertyManager;

	public override bool StartMode()
	{
		if(!base.StartMode())
		{
			return false;
		}

		cameraTool = GameObject.FindGameObjectWithTag("ApplicationTools").GetComponent<CameraTool>();
        propertyManager = applicationManager.GetComponent<PropertyManager>();


		if(cameraTool == null)
		{
			Debug.LogError("No camera tool found. Exiting mode execution.");
			return false;
		}

        // IsFirstRun is cleared by BaseMode.EndMode, so the overlay appears only the first time
        // the mode starts.
        if (IsFirstRun && uxOverlay != null)
        {
            applicationManager.uiManager.ActivateOverlay(uxOverlay, 5.0f);
        }

        Debug.Log("Starting INFOVIEW");

        applicationManager.propertyManager.ShowInformation();

		applicationManager.propertyManager.RenderFloorSolo(propertyManager.GetActiveFloorID());
           
        return true;
    }

	public override void Update()
    {
        base.Update();
    }

	public override bool EndMode()
    {
        if(!base.EndMode())
		{
			return false;
		}

        Debug.Log("Ending INFOVIEW");

        applicationManager.propertyManager.HideInformation();

        return true;
    }
}

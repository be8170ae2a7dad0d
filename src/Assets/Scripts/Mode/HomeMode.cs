/*
 * On start, fetches the CameraTool from the ApplicationTools object and shows only the property's
 * active floor. Updating and ending add nothing to BaseMode.
 */
using UnityEngine;

public class HomeMode : BaseMode
{
	public CameraTool cameraTool;
	
    public override bool StartMode()
	{
		if(!base.StartMode())
		{
			return false;
		}

		cameraTool = GameObject.FindGameObjectWithTag("ApplicationTools").GetComponent<CameraTool>();

		if(cameraTool == null)
		{
			Debug.LogError("No camera tool found. Exiting mode execution.");
			return false;
		}

		// Every other floor is hidden.
		applicationManager.propertyManager.RenderFloorSolo(applicationManager.propertyManager.GetActiveFloorID());
           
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

        return true;
    }
}

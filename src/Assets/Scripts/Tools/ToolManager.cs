using UnityEngine;
using System.Collections.Generic;

public class ToolManager : MonoBehaviour 
{
	public List<UserTool> userTools = new List<UserTool>();

    //puts a tool into activity
	public void ActivateTool(UserTool a_tool)
	{
        // Registration is not checked; any tool can be started or ended.
        a_tool.StartTool();
	}

    //takes a tool off from activity
	public void DeactivateTool(UserTool a_tool)
	{
        a_tool.EndTool();
	}

    //registers a component to the tool manager
	public void RegisterTool(UserTool a_tool)
	{
		// The index is the tool's position in userTools, set before Add, so the first tool gets 0.
		a_tool.SetIndex(userTools.Count);
		userTools.Add(a_tool);

        //if we have the flag set, we call the start function
        if (a_tool.bAllowOnStart)
        {
            // Tools flagged bAllowOnStart start as soon as they are registered.
            a_tool.StartTool();
        }
	}

    //eventing handlers to send events to all registered tools
    public void HandleEvent(OutlinerEvent outlinerEvent)
    {
        // Events reach only tools whose IsAllowed is true, in registration order.
        for (int i = 0; i < userTools.Count; i++)
        {
            if (userTools[i].IsAllowed()) {
                userTools[i].HandleEvent(outlinerEvent);
            }
        }
    }

    public void HandleEvent(ViewerEvent viewerEvent)
    {
        for (int i = 0; i < userTools.Count; i++)
        {
            if (userTools[i].IsAllowed()) {
                userTools[i].HandleEvent(viewerEvent);
            }
        }
    }

    public void HandleEvent(AppEvent appEvent)
    {
        for (int i = 0; i < userTools.Count; i++)
        {
            if (userTools[i].IsAllowed()) {
                userTools[i].HandleEvent(appEvent);
            }
        }
    }
}

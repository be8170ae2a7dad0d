/*
 * Base class for tools run by ToolManager. It holds the allowed and enabled flags, a tool index
 * and a banner object, and offers virtual hooks (StartTool, EndTool, the HandleEvent overloads and
 * the UI methods) that subclasses override. The base hooks do nothing and return true where a
 * result is needed. Awake finds both managers on the object tagged "ApplicationManager" and, when
 * bAllowOnStart is set, registers and allows the tool.
 */
using UnityEngine;

public class UserTool : MonoBehaviour
{
    public bool bAllowOnStart = false;
    public bool bAllowed = false;
    public bool bEnabled = false;

    public GameObject ui;
    protected ToolManager toolManager;
    public ApplicationManager applicationManager;
    public GameObject uxBanner;

    protected int iToolIndex;

    /// <summary>
    /// Runs in Awake, so toolManager and applicationManager are set before any subclass Start. A
    /// subclass that overrides Awake must call this one or those fields stay null.
    /// </summary>
    public virtual void Awake()
    {
        toolManager = GameObject.FindGameObjectWithTag("ApplicationManager").GetComponent<ToolManager>();
        applicationManager = GameObject.FindGameObjectWithTag("ApplicationManager").GetComponent<ApplicationManager>();

        if (bAllowOnStart)
        {
            toolManager.RegisterTool(this);
            AllowTool();
        }
    }

    public virtual void SetIndex(int a_index)
    {
        iToolIndex = a_index;
    }

    public virtual void AllowTool()
    {
        bAllowed = true;
    }

    public virtual void DisallowTool()
    {
        bAllowed = false;
    }

    public virtual bool StartTool() 
    {
        return true;
    }

    public virtual bool EndTool()
    {
        return true;
    }

    public virtual void HandleEvent(ViewerEvent a_event)
    {
    }

    public virtual void HandleEvent(OutlinerEvent a_event)
    {
    }

    public virtual void HandleEvent(AppEvent a_event)
    {
    }

    /// <summary>
    /// EnableUI and DisableUI only toggle uxBanner, and skip it when none is assigned.
    /// </summary>
    protected virtual void EnableUI()
    {
        if (uxBanner != null)
        {
            uxBanner.SetActive(true);
        }
    }

    protected virtual void UpdateToolUI()
    {
    }

    protected virtual void DisableUI()
    {
        if (uxBanner != null)
        {
            uxBanner.SetActive(false);
        }
    }

    public bool IsEnabled()
    {
        return bEnabled;
    }

    public bool IsAllowed()
    {
        return bAllowed;
    }
}

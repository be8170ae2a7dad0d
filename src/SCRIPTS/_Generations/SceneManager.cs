/*
 * Shared base for the scene managers. Awake finds the DataManager object, caches its data and
 * coroutine managers along with this object's ToolManager, and sets cursor visibility. Update
 * stores network reachability in online. Application events are applied to the DataManager, then
 * forwarded to the ToolManager, and EXIT quits after forwarding. Helpers test whether a screen
 * point hits the UI layer and return the selected property.
 */
using UnityEngine;

///<summary>
/// Base scene Manager class.
///</summary>
public class SceneManager : MonoBehaviour
{	
	public CoroutineManager coroutineManager;
	protected float lastClickTime;
	public float doubleClickDelay = 0.2f;
	public bool debug;
	public bool bAllowCamera = true;
	public bool bShowCursor = true;
	public float fSoundOnDelay = 4f;
	public float fSoundOffDelay = 1f;
	public bool bForceTouchInput;
	protected Vector3 lastClickPosition = Vector3.zero;
	public float fDoubleClickDistThresh = 2f;
	
	public ToolManager toolManager;
	public DataManager dataManager;
	public UICamera NGUICamera;
	public bool loading, online;
	
	public virtual void Awake()
	{	
		// Needs a scene object named DataManager carrying both components.
		coroutineManager = GameObject.Find("DataManager").GetComponent<CoroutineManager>();
		dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
		toolManager = this.GetComponent<ToolManager>();	
		Screen.showCursor = bShowCursor;
	}
	
    public virtual void Start()
    {	    
    }

    public virtual void Update()
    {
		online = TestConnection();
	}

	public virtual void HandleApplicationEvent(AppEvent e)
	{
		switch(e)
		{
		case AppEvent.NONE:
			break;

		case AppEvent.CLEARCACHE:
			dataManager.ClearAllLoadedData();
			break;
		
		case AppEvent.SYNCHRONISE:
			dataManager.Synchonise();
			break;
		
		default:
			break;
		}
		
		if(toolManager != null)
			toolManager.HandleEvent(e);

		// Checked after forwarding, so tools receive EXIT before the quit request.
		if(e == AppEvent.EXIT)
			Application.Quit();
	}
	
	protected virtual void OnApplicationQuit()
	{
		dataManager.UnloadBundles();
	}

	public bool TestConnection() 
	{
		// Carrier and LAN both count as online. This reports reachability only, not a working
		// connection.
		NetworkReachability internetReachability = Application.internetReachability;
		switch(internetReachability)
		{
		case NetworkReachability.NotReachable:
			return false;
		case NetworkReachability.ReachableViaCarrierDataNetwork:
			return true;
		case NetworkReachability.ReachableViaLocalAreaNetwork:
			return true;
		}
		
		return false;
	}
	
	public bool IsPositionOverUI(Vector3 a_mousePosition)
	{	
		// Casts through the NGUI camera that handled the current event. Only a hit on the UI layer
		// counts as over-UI; no hit or any other layer returns false.
		Ray ray = UICamera.currentCamera.ScreenPointToRay(new Vector3(a_mousePosition.x, a_mousePosition.y, 0));
		RaycastHit hit = new RaycastHit();

		if (Physics.Raycast(ray, out hit, 10000.0f))
		{	
			if(hit.transform.gameObject.layer == LayerMask.NameToLayer("UI"))
				return true;
		}
	
		return false;
	}
	
	public ImportedProperty GetSelectedProperty()
	{
		return dataManager.selectedProperty;
	}
}

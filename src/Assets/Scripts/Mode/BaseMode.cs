using UnityEngine;

public class BaseMode : MonoBehaviour
{
    protected ApplicationManager applicationManager;

    //would sometimes like modes to contain UI elements that only exist for the use of that mode
    public CustomWidget attachedWidget;

    public bool bReady;
    public bool IsFirstRun = true;

    public GameObject uxOverlay;

	public virtual void Awake()
    {
        // Needs an object tagged "ApplicationManager" to exist when Awake runs.
        applicationManager = GameObject.FindGameObjectWithTag("ApplicationManager").GetComponent<ApplicationManager>();
    }

	/// <summary>
	/// Subclasses call this first and stop if it returns false.
	/// </summary>
	public virtual bool StartMode()
	{
		//set our start bool to false since we just startred
		bReady = false;

		return true;
    }

	public virtual void Update()
    {
		// Becomes ready once the camera stops lerping. If no lerp was started, bLerping is already
		// false and the mode is ready on the first Update.
		if(!bReady)
		{
			//sets to true every frame until it actually does all its shiz
			if(!applicationManager.cameraManager.bLerping)
			{
				bReady = true;
			}
		}
    }

	public virtual bool EndMode()
	{
		//once we are finished, ready flag needs to be set to false
		bReady = false;
		// After the first EndMode, modes stop showing their first-run overlay.
		IsFirstRun = false;

		return true;
	}
}

/*
 * Toggles its attached widget through UIManager on click, rolling it out when inactive and rolling
 * it in when active.
 */
using UnityEngine;

public class RolloutButton : MonoBehaviour {

    public CustomWidget attachedWidget;
    UIManager uiManager;
    ApplicationManager applicationManager;

	// Use this for initialization
    void Awake()
    {
        applicationManager = GameObject.FindGameObjectWithTag("ApplicationManager").GetComponent<ApplicationManager>();
        uiManager = GameObject.FindGameObjectWithTag("ApplicationManager").GetComponent<UIManager>();
    }
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClick()
    {
        // Clicks are ignored while the application reports a mode change.
        if (applicationManager.bModeChanging)
        {
            return;
        }
        if (!attachedWidget.IsActive())
        {
            uiManager.ActivateWidget(attachedWidget);
        }
        else
        { 
            uiManager.DeactivateWidget(attachedWidget);
        }
    }
}

using UnityEngine;

public class UXBannerButton : MonoBehaviour {

    public GameObject overlay; // UX Layout to display when button activated
    public UIManager uiManager; // Current UI Manager

    bool activated = false; // Don't double activate
	// Use this for initialization
	void Start () {
        // Looked up by name rather than by tag, and it replaces any inspector assignment.
        uiManager = GameObject.Find("ApplicationManager").GetComponent<UIManager>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        // Only the first click opens the overlay; nothing here resets the flag.
        if (!activated)
        {
            activated = true;
            uiManager.ActivateOverlay(overlay);
        }
    }
}

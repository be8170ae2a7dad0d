/*
 * Toggles its attached child widget via the parent widget: a click rolls the widget out when it is
 * rolled in, and rolls it in otherwise.
 */
using UnityEngine;

public class SimpleRolloutButton : MonoBehaviour
{

    public CustomChildWidget attachedWidget;
    UIManager uiManager;

	// Use this for initialization
    void Awake()
    {
        uiManager = GameObject.FindGameObjectWithTag("ApplicationManager").GetComponent<UIManager>();
    }
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClick()
    {
        if (!attachedWidget.bRolledOut)
        {
            attachedWidget.parentWidget.RollOutChild(attachedWidget);
        }
        else
        {
            attachedWidget.parentWidget.RollInChild(attachedWidget);
        }
    }
}

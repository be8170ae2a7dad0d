/*
 * When pressed, activates attachedTool through ToolManager, if one is set, and sends eventType to
 * ApplicationManager. With bFireContinuously, Update sends the event again on every frame while
 * bPressed holds. bPressed is cleared when the button is released or by OnMouseUp.
 */
using UnityEngine;

public class ToolButton : MonoBehaviour {

    public ViewerEvent eventType;
    private ApplicationManager applicationManager;
    private ToolManager toolManager;
    public UserTool attachedTool;
    public bool bFireContinuously = false;
    public bool bPressed;
	// Use this for initialization
	void Start () {
        applicationManager = GameObject.Find("ApplicationManager").GetComponent<ApplicationManager>();
        toolManager = GameObject.Find("ApplicationManager").GetComponent<ToolManager>();
	}
	
	public void OnPress(bool a_pressed)
    {
        bPressed = a_pressed;
        // A release only clears bPressed and sends nothing.
        if (!a_pressed)
        {
            return;
        }
        if (attachedTool != null)
        {
            toolManager.ActivateTool(attachedTool);
        }
        applicationManager.HandleEvent(eventType);
    }

    public void OnMouseUp()
    {
        bPressed = false;
    }
    public void OnMouseOver()
    {
        
    }

    public void Update()
    {
        if (bFireContinuously == true)
        {
            // bMoving is cleared on every frame in continuous mode, whether or not the button is
            // held.
            applicationManager.bMoving = false;
            if (bPressed == true)
            {
                applicationManager.HandleEvent(eventType);
            }
        }

        // On any left-button press anywhere on screen, a UIPlayTween on this object that is set to
        // Reverse is played forward.
        if (this.GetComponent<UIPlayTween>() != null && Input.GetMouseButtonDown(0) && this.GetComponent<UIPlayTween>().playDirection == AnimationOrTween.Direction.Reverse)
        {
            this.GetComponent<UIPlayTween>().Play(true);
        }
    }
}

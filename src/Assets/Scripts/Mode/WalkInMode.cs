/*
 * On start, shows the move button reset to unpressed, and enables the gyro button only when the
 * device reports a gyroscope. On end, it rolls the gyro rollout in, disables and dims the gyro
 * button, and hides the move button.
 */
using UnityEngine;

public class WalkInMode : BaseMode
{
	private CameraTool cameraTool;
    private PropertyManager propertyManager;
    private GameObject firstPersonController;

    public GameObject moveButton;
    public UISprite gyroSprite;
    public BoxCollider gyroCollider;
    public CustomChildWidget gyroRollout;

    public override bool StartMode()
    {
		if(!base.StartMode())
		{
			return false;
		}

		cameraTool = GameObject.FindGameObjectWithTag("ApplicationTools").GetComponent<CameraTool>();
        propertyManager = applicationManager.GetComponent<PropertyManager>();

        firstPersonController = GameObject.Find("First Person Controller");

        // The first-run overlay is activated before the CameraTool check, so it can appear even
        // when the start then fails.
        if(IsFirstRun && uxOverlay != null) 
        {
            applicationManager.uiManager.ActivateOverlay(uxOverlay, 5.0f);
        }
       
		if(cameraTool == null)
		{
			Debug.LogError("No camera tool found. Exiting mode execution.");
			return false;
		}

        Floor currentFloor = propertyManager.GetActiveFloor();

        //turns on our move and gyro button if those things are true
        moveButton.SetActive(true);
        moveButton.GetComponent<ToolButton>().bPressed = false;

        // With a gyroscope, the button gets full alpha and its collider is on. Without one, its
        // collider is off and it is drawn at the same dimmed alpha EndMode sets.
        if(SystemInfo.supportsGyroscope)
        {
            gyroCollider.enabled = true;
            Color gyroColor = gyroSprite.color;
            gyroColor.a = 1.0f;
            gyroSprite.color = gyroColor;
        }
        else
        {
            gyroCollider.enabled = false;
            Color gyroColor = gyroSprite.color;
            gyroColor.a = 0.3921f;
            gyroSprite.color = gyroColor;
        }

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

        Debug.Log("ending mode walkin");

        gyroRollout.RollIn();

        gyroCollider.enabled = false;

        Color gyroColor = gyroSprite.color;
        gyroColor.a = 0.3921f;
        gyroSprite.color = gyroColor;

        moveButton.SetActive(false);

        return true;
    }
}

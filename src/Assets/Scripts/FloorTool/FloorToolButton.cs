/*
 * Forwards a click, carrying this button's configured floor event, to the FloorTool found on
 * ApplicationTools during Start.
 */
using UnityEngine;

public class FloorToolButton : MonoBehaviour
{
// Use this for initialization
    public eFloorEvent eventType;
    private ApplicationManager applicationManager;
    private FloorTool floorTool;

    void Start()
    {
        applicationManager = GameObject.Find("ApplicationManager").GetComponent<ApplicationManager>();
        floorTool = GameObject.Find("ApplicationTools").GetComponent<FloorTool>();
    }

    public void OnClick()
    {
        floorTool.HandleFloorEvent( eventType );
    }
}

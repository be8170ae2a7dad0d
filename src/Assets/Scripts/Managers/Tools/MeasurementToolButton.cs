/*
 * Forwards a button click to the MeasurementTool on the "ApplicationTools" object. TOGGLEVISIBLE
 * is turned into HIDE when the measurement manager's bVisible is true and SHOW otherwise, and
 * every other event passes through unchanged.
 */
using UnityEngine;

public class MeasurementToolButton : MonoBehaviour {

    public eMeasureEvent eventType;
    private ApplicationManager applicationManager;
    private MeasurementTool measureTool;

	// Use this for initialization
	void Start () {
        applicationManager = GameObject.Find("ApplicationManager").GetComponent<ApplicationManager>();
        measureTool = GameObject.Find("ApplicationTools").GetComponent<MeasurementTool>();
	}
	
    public void OnClick()
    {
        if (eventType == eMeasureEvent.TOGGLEVISIBLE)
        {
            if (measureTool.measurementManager.bVisible)
            {
                measureTool.HandleMeasureEvent(eMeasureEvent.HIDE);
            }
            else
            {
                measureTool.HandleMeasureEvent(eMeasureEvent.SHOW); 
            }
        }
        else
        {
            measureTool.HandleMeasureEvent(eventType);
        }
        

    }
}

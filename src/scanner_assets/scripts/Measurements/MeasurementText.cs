/*
 * Lets a click on the label select its parent Measurement, which is found in Awake.
 */
using UnityEngine;

public class MeasurementText : MonoBehaviour
{
	private ApplicationManager applicationManager;
	public Measurement measurement;
	
	void Awake ()
	{
		applicationManager = GameObject.Find("ApplicationManager").GetComponent<ApplicationManager>();
		measurement = transform.parent.GetComponent<Measurement>();
	}
	
	void Update ()
	{
	}
		
	void OnMouseDown()
	{
		measurement.Activate();
	}
}

/*
 * Holds every measurement and tracks which one is currently selected. Each Measurement adds itself
 * in Awake and becomes the current selection. Selecting clears the selected flag on all
 * measurements before marking one. Destroying removes the current measurement from the list and
 * then destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeasurementManager: MonoBehaviour
{
	public Measurement currentSelected; // current selected measurement
	public List<Measurement> measurements = new List<Measurement>();
	public bool bVisible = true;
		
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
	
	public void AddMeasurement(Measurement a_measurement)
	{
		// The newest measurement becomes current without deselecting the others.
		currentSelected = a_measurement;
		measurements.Add(a_measurement);
	}
	
	public void RemoveMeasurement(Measurement a_measurement)
	{
		measurements.Remove(a_measurement);
	}
	
	public void ToggleVisible( bool a_bVisible )
	{
		bVisible = a_bVisible;
		for(int i=0; i<measurements.Count; ++i)
		{
			measurements[i].ToggleVisible(a_bVisible);
		}
	}
	
	public void SelectMeasurement(Measurement a_measurement)
	{
		DeselectMeasurements();
		currentSelected = a_measurement;
		a_measurement.ToggleSelected(true);
	}
	
	public void DeselectMeasurements()
	{
		for(int i=0; i<measurements.Count; ++i)
		{
			measurements[i].ToggleSelected(false);
		}
	}
	
	public void DestroyCurrentMeasurement()
	{
		if(currentSelected != null)
		{
			// Removing it from the list before destroying it keeps later ToggleVisible and
			// DeselectMeasurements loops from reaching it.
			RemoveMeasurement(currentSelected);
			currentSelected.Destroy();
			currentSelected = null;
		}
	}
}

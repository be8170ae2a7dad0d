using UnityEngine;

public class PropertyManager : MonoBehaviour 
{
	public Property currentProperty;
	public int iCurrFloor;

	public GameObject propertyInformation;

	// Use this for initialization
	void Start () 
	{

	}

	void Update () 
	{

	}

	public int GetActiveFloorID()
	{
		return iCurrFloor;
	}

	public void SetProperty(Property a_property)
	{
		currentProperty = a_property;
	}

	public void SetFloor(int a_iFloor)
	{
		iCurrFloor = a_iFloor;
	}

	//handles all visibility of floors as well as colliders
	public void RenderFloorSolo(int a_floorID)
	{
		//goes thru the floors array
		for (int i = 0; i < currentProperty.floors.Count; i++)
		{
			//checks selection, if selected
			if (i == a_floorID)
			{
				currentProperty.ShowFloor(i);
			}
			//otherwise
			else
			{
				currentProperty.HideFloor(i);
			}
		}
	}

	//same as the above function, only it doesn't hide, to be used only in info view
	public void ShowAllFloors()
	{
		// Floors that are already visible are left as they are, because Floor.Show returns early.
		for (int i = 0; i < currentProperty.floors.Count; i++)
		{
			currentProperty.ShowFloor(i);
		}
	}

	public GameObject GetFloorPivot(int a_floorID)
	{
		// Throws when a_floorID is past the last floor, since GetFloor then returns null.
		return currentProperty.GetFloor(a_floorID).GetFloorPivot().gameObject;
	}

	public void ShowInformation()
	{
		if(currentProperty.information != null)
		{
			currentProperty.information.SetActive(true);
		}
	}

	public void HideInformation()
	{
		if(currentProperty.information != null)
		{
			currentProperty.information.SetActive(false);
		}
	}

	public Floor GetActiveFloor() {
		// Returns null when iCurrFloor is past the last floor.
		return currentProperty.GetFloor (GetActiveFloorID ());
	}
}

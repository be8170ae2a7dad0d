/*
 * Holds the floors and photo textures of a loaded property and gives index-checked access to the
 * floors. Initialise looks up the ApplicationManager and shows only floor 0 through its
 * PropertyManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class Property : MonoBehaviour 
{
    private ApplicationManager applicationManager;

	public ImportedProperty data;
    public GameObject information;

    public List<Floor> floors = new List<Floor>();
    public List<UITexture> photos = new List<UITexture>();

	public int floorCount
	{
		get {return floors.Count;}
	}

	void Start () 
	{
	
	}

    public void Initialise()
    {
        applicationManager = GameObject.FindGameObjectWithTag("ApplicationManager").GetComponent<ApplicationManager>();
        applicationManager.propertyManager.RenderFloorSolo(0);
    }
    
	public void AddFloor(Floor a_floor)
	{
		floors.Add(a_floor);
	}

	public void ShowFloor(int a_floor)
	{
		// Indices at or past floors.Count are ignored.
		if(a_floor < floors.Count)
		{
			floors[a_floor].Show();
		}
	}

	public void HideFloor(int a_floor)
	{
		if(a_floor < floors.Count)
		{
			floors[a_floor].Hide();
		}
	}
	
	public Floor GetFloor(int index)
	{
		// An index past the last floor returns null; for example, index 3 with three floors.
		if(index > floors.Count - 1)
		{
			return null;
		}
		else
		{
			return floors[index];
		}
	}

}

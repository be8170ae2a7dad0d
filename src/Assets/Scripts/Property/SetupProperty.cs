/*
 * Builds the runtime property in Start. It reuses the LoadedProperty object or instantiates the
 * StandardProperty prefab, registers its Property with the PropertyManager, and turns each direct
 * child into a Floor. It then moves floor colliders to the Walkable layer and calls Initialise.
 * GeneratePhotos, reached through PhotoCallback, turns each texture in the photo bundle into a
 * photo button under Photo_Grid.
 */
using UnityEngine;

public class SetupProperty : MonoBehaviour 
{
	private Property m_property;

	private ApplicationManager applicationManager;
	private CoroutineManager coroutineManager;
	private PropertyManager propertyManager;
	private GameObject m_gameObject;

	void Start ()
    {
        applicationManager = GameObject.FindGameObjectWithTag("ApplicationManager").GetComponent<ApplicationManager>();
        propertyManager = applicationManager.propertyManager;
        coroutineManager = applicationManager.coroutineManager;

        CreateProperty();
    }

	void Update ()
    {
    }

    private void GeneratePhotos(AssetBundle photoBundle)
    {
        GameObject photoGrid = GameObject.Find("Photo_Grid");

        // photoIndex i is the texture's position in this array; it also matches its slot in
        // m_property.photos when that list starts empty.
        Object[] textures = photoBundle.LoadAll(typeof(Texture2D));

        for(int i = 0; i < textures.Length; i++)
        {
            GameObject go = new GameObject();

            go.layer = LayerMask.NameToLayer("UI");
            go.transform.parent = photoGrid.transform;

            UITexture texture = go.AddComponent<UITexture>();
            PhotoToolButton photoTool = go.AddComponent<PhotoToolButton>();

            photoTool.eventType = ePhotoEvent.SWITCH;
            photoTool.photoIndex = i;

            go.AddComponent<BoxCollider>();

            // autoResizeBoxCollider lets the collider follow the size given by SetDimensions
            // below.
            texture.autoResizeBoxCollider = true;

            Texture2D currentTexture = textures[i] as Texture2D;

            texture.mainTexture = currentTexture;

            texture.SetDimensions(currentTexture.width, currentTexture.height);

            go.transform.localPosition = Vector3.zero;
            // Position is reset and scale cut to a tenth; UIGrid.Reposition after the loop lays
            // the thumbnails out.
            go.transform.localScale = Vector3.one * 0.1f;

            go.name = "photo_" + i.ToString();

            m_property.photos.Add(texture);
        }

        photoGrid.GetComponent<UIGrid>().Reposition();
        
    }

	//checks to see if a property has been loaded first before giving it creation permissions
	private void CreateProperty()
	{
		m_gameObject = GameObject.Find("LoadedProperty");

		// An existing LoadedProperty is reused as it is. Only when none is found is the prefab
		// created and given that name, so later lookups by name find it.
		if(m_gameObject == null)
		{
            GameObject prefab = Resources.Load("StandardProperty/StandardProperty") as GameObject;

            m_gameObject = Instantiate(prefab, Vector3.zero, prefab.transform.rotation) as GameObject;
            m_gameObject.name = "LoadedProperty";
		}

        m_gameObject.transform.position = Vector3.zero;

		m_property = m_gameObject.GetComponent<Property>();
        m_property.enabled = true;

		applicationManager.propertyManager.SetProperty(m_property);

        // Each direct child is a floor in child order, so child i becomes floor ID i and
        // floors[i]. Each child needs a Fixes/FloorColliders path for the lookup below.
        for (int i = 0; i < m_gameObject.transform.childCount; i++)
        {
            Floor addedFloor = CreateFloor(i, m_gameObject.transform.GetChild(i));

            m_property.AddFloor(addedFloor);

            Transform floorColliders = addedFloor.transform.FindChild("Fixes").Find("FloorColliders");

            for (int j = 0; j < floorColliders.childCount; j++)
            {
                floorColliders.GetChild(j).gameObject.layer = LayerMask.NameToLayer("Walkable");
            }

        }

        // Initialise runs only after all floors are added, because it solos floor 0 across the
        // floors list.
        m_property.Initialise();
	}

    private void PhotoCallback()
    {
        GeneratePhotos(m_property.data.photoBundle);
    }

	private Floor CreateFloor(int a_iFloorNum, Transform a_floorMesh)
	{
        Floor floor = a_floorMesh.gameObject.AddComponent<Floor>();

        floor.iFloorID = a_iFloorNum;
        
        GameObject pivotGO = new GameObject("Pivot");
        pivotGO.transform.parent = a_floorMesh.transform;
        pivotGO.transform.position = a_floorMesh.transform.position;

        floor.m_floorPivot = pivotGO.transform;
        floor.m_spawnTransform = a_floorMesh.transform.FindChild("Spawn");

        return floor;
	}
}

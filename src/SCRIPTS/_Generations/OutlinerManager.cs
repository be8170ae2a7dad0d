using UnityEngine;
using System;
using System.Collections.Generic;

public class OutlinerEventArgs : System.EventArgs
{
	public ImportedProperty property {get;set;}
	public PropertyUI attachedUI {get;set;}
	public List<ImportedProperty> propertyList {get;set;}
}

public class OutlinerManager : SceneManager 
{	
	public OutlinerUIManager uiManager;
	private List<ImportedProperty> availableProperties = new List<ImportedProperty>();
	public bool IsPropertyReady = false;

	public override void Awake()
	{
		base.Awake();
		uiManager = GameObject.FindGameObjectWithTag("ApplicationManager").GetComponent<OutlinerUIManager>();
	}

	public override void Start()
	{
		base.Start();
		GeneratePropertyList();
		InitialisePropertyUI();
		Debug.Log("S3D - Cached Data: " + Caching.spaceOccupied * 0.000001f + " megabytes");
	}

	public void GeneratePropertyList()
	{
		//SINGLE SCENE OUTLINER
		foreach(KeyValuePair<string, ImportedProperty> keypair in dataManager.propertyDatabase)
		{
			ImportedProperty property = dataManager.GetPropertyFromID(keypair.Key);
			availableProperties.Add(property);
		}
	}

	public List<ImportedProperty> GetPropertyList()
	{
		return availableProperties;
	}

	public void UpdateLoading()
	{
		for(int i=0;i<availableProperties.Count;i++)
		{
			if(availableProperties[i].loader != null)
			{
				availableProperties[i].UpdateProgress();
			}
		}
	}

	public void ClearProperties()
	{
		for(int i=0;i<availableProperties.Count;i++)
		{
			availableProperties[i].Cleanup();
		}

		availableProperties.Clear();
	}

	public void AddProperty(ImportedProperty property)
	{
		availableProperties.Add(property);
	}

	public void Update()
	{
		UpdateLoading();

		if(dataManager.dirty)
		{
			InitialisePropertyUI();
		}
	}

	public void HandleEvent(OutlinerEvent outlinerEvent, OutlinerEventArgs args)
	{		
		switch(outlinerEvent)
		{
		case OutlinerEvent.SYNC:
			dataManager.Synchonise();
			break;
		
		case OutlinerEvent.CLEARCACHEDATA:
			dataManager.ClearAllLoadedData();
			break;
			
		case OutlinerEvent.SELECTPROPERTY:
			SelectProperty(args.property);
			break;
		
		case OutlinerEvent.VIEWCURRENT:
			ViewProperty(dataManager.selectedProperty, 3f);
			Application.LoadLevel(Application.loadedLevel + 1);
			break;
		
		case OutlinerEvent.DOWNLOADCURRENT:
			dataManager.DownloadProperty(dataManager.selectedProperty);
			dataManager.DownloadPhotoBundle(dataManager.selectedProperty);
			break;
		
		case OutlinerEvent.REFRESHPROPERTIES:
			uiManager.RecreateUIFromList(args.propertyList);
			break;
		}

		toolManager.HandleEvent(outlinerEvent);
	}
	
	private void InitialisePropertyUI()
	{
		uiManager.RecreateUIFromList(availableProperties);
		if(availableProperties.Count > 0)
			uiManager.SelectProperty(availableProperties[0]);
	}
	
	public void ViewProperty(ImportedProperty property, float loadDelay = 1f)
	{	
		InstantiateProperty(property, loadDelay);
	}

	private void SelectProperty(ImportedProperty property)
	{
		dataManager.selectedProperty = property;
	}

	protected override void OnApplicationQuit()
	{
		base.OnApplicationQuit();
		dataManager.UnloadBundles();
	}

    void InstantiateProperty(ImportedProperty property, float delay)
    {
		#if(UNITY_WEBPLAYER)
		//remove WebPlayerSquared prefix
		if(property.propertyMesh.name.Contains("WebPlayerSquared"))
		{
			int index = property.propertyMesh.name.IndexOf("WebPlayerSquared");
			property.propertyMesh.name = property.propertyMesh.name.Substring(index + 16, property.propertyMesh.name.Length - 16);
		}
		#endif
		
		GameObject go = Instantiate(property.propertyMesh, new Vector3(0f,0,0), Quaternion.identity) as GameObject;
		go.name = "LoadedProperty";
        Property propertyComp = go.AddComponent<Property>();
        propertyComp.data = property;
		DontDestroyOnLoad(go);
		
		IsPropertyReady = true;
    }

	void InstantiatePropertyAsync(ImportedProperty property, float delay)
    {
		GameObject go = new GameObject("LoadedProperty");
        go.name = "LoadedProperty";
        Property propertyComp = go.AddComponent<Property>();
        propertyComp.data = property;
		
		GameObject[] parts = new GameObject[property.propertyMesh.transform.childCount];
		for(int i=0;i<property.propertyMesh.transform.childCount;i++)
		{
			GameObject data = property.propertyMesh.transform.GetChild(i).gameObject;
			parts[i] = new GameObject(data.name);
			parts[i].transform.position = data.transform.position;
			parts[i].transform.rotation = data.transform.rotation;
			parts[i].transform.parent = go.transform;
		}
		
		DontDestroyOnLoad(go);
		
		IsPropertyReady = true;
    }
	
	private GameObject InstantiatePart(GameObject part)
	{
		return Instantiate(part, part.transform.position, part.transform.rotation) as GameObject;
	}
}

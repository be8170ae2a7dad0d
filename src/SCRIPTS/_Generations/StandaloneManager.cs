using UnityEngine;

public class StandaloneManager : SceneManager
{
	public ImportedProperty standaloneProperty;
	public string propertyName = string.Empty;

	public override void Awake()
	{
		base.Awake();
		Caching.CleanCache();
	}

	private void Start()
	{		
		standaloneProperty = new ImportedProperty();
		standaloneProperty.propertyInfo.information["name"] = propertyName;
		standaloneProperty.propertyInfo.information["bundleURL"] = ApplicationSettings.currentPlatform + "_" + propertyName + "_bundle.unity3d";
		dataManager.DownloadProperty(standaloneProperty);
		Screen.orientation = ScreenOrientation.LandscapeRight;
	}
	
	private void Update()
	{
		if(standaloneProperty.importState == PropertyImportState.READYTOVIEW)
		{
			InstantiateProperty(standaloneProperty, 0);
			Application.LoadLevel(Application.loadedLevel + 1);
		}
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
    }
}

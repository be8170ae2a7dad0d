using UnityEngine;

public class IDSceneEventArgs : System.EventArgs
{
	public string propertyID = "0000";
}

public class IDSceneManager : SceneManager 
{
	public UISlider downloadSlider;
	public UILabel downloadPercent;
	public TweenAlpha downloadAlphaTween;
	public ImportedProperty loadingProperty;
	private bool IsWaiting;
	private float loadStartTime;
	private float loadDelay;
	private float lerpDuration = 3f;
	private float lerpTime;
	public float prevPercent;
	public float fudgedPercent;
	public int debugID = 8000;
	
	public Animator cameraAnim;
	public GameObject door;
	public GameObject[] toggleObjects;
	
	public override void Awake() 
	{
		base.Awake();
	}
	
	public override void Start() 
	{
		base.Start();
	}
	
	private void Update()
	{
		if(!IsWaiting)
		{	
			if(loadingProperty != null)
			{
				loadingProperty.UpdateProgress();
				
				if(downloadPercent != null)
					downloadPercent.text = string.Empty + (int)(fudgedPercent * 100f) + "%";
				
				if(downloadSlider != null)
				{
					if(fudgedPercent >= 1 && loadingProperty.importState == PropertyImportState.READYTOVIEW)
					{	
						InstantiateProperty(loadingProperty, 0);
						StartDelayedLoad(3f);
					}
					
					lerpTime += Time.deltaTime;
					float rawPercent = Mathf.Abs(loadingProperty.downloadPercent);
					
					if(lerpTime < lerpDuration)
					{
						fudgedPercent = Mathf.Lerp(0f, rawPercent * 0.01f, lerpTime / lerpDuration);
						downloadSlider.value = fudgedPercent;
					}
					else
					{
						fudgedPercent = rawPercent / 100;
					}
						
					downloadSlider.value = fudgedPercent;
					prevPercent = rawPercent;
				}
			}
		}
			
		if(IsWaiting)
		{
			if(Time.time > loadStartTime + loadDelay)
				Application.LoadLevel(Application.loadedLevel + 1);
		}
	}
	
	private void StartDelayedLoad(float delay)
	{
		loadStartTime = Time.time;
		loadDelay = delay;
		IsWaiting = true;
		
		foreach(GameObject go in toggleObjects)
		{
			go.SetActive(false);
		}
		
		cameraAnim.enabled = true;
		door.SetActive(true);
		downloadPercent.gameObject.SetActive(true);
		downloadAlphaTween.enabled = true;
	}
	
	public void HandleEvent(IDSceneEvent idSceneEvent, IDSceneEventArgs args)
	{
		switch(idSceneEvent)
		{
		case IDSceneEvent.LOADPROPERTYFROMID:
			loadingProperty = dataManager.GetPropertyFromID(args.propertyID.ToUpper());
			dataManager.DownloadProperty(loadingProperty);
			break;
		default:
			break;
		}
	}
	
	private void InstantiateProperty(ImportedProperty property, float delay)
	{ 
		Screen.orientation = ScreenOrientation.LandscapeRight;

		#if(UNITY_WEBPLAYER)
		//remove WebPlayerSquared prefix
		if(property.propertyMesh.name.Contains("WebPlayerSquared"))
		{
			int index = property.propertyMesh.name.IndexOf("WebPlayerSquared");
			property.propertyMesh.name = property.propertyMesh.name.Substring(index + 16, property.propertyMesh.name.Length - 16);
		}
		#endif

		GameObject go = Instantiate(property.propertyMesh, new Vector3(100f,0,0), Quaternion.identity) as GameObject;
		go.transform.localScale *= property.scale;
		go.name = "LoadedProperty";
		Property propertyComp = go.AddComponent<Property>();
		propertyComp.data = property;
		DontDestroyOnLoad(go);
		dataManager.selectedProperty = property;
	}

	protected override void OnApplicationQuit()
	{
		base.OnApplicationQuit();
	}
}

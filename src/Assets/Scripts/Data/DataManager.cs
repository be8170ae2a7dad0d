using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DataManager : MonoBehaviour 
{
	public PropertyLoader propertyLoader;

    private LoaderSettings loaderSettings;
    private XMLDocumentWrapper localXMLDocument;

    public ImportedProperty selectedProperty;
    public bool loadFromStreamingAssets;
	public bool IsDoneLoading = false;
    public bool dirty = false;
    public bool autoDownloadDatabase = false;

    public Dictionary<string, ImportedProperty> propertyDatabase = new Dictionary<string, ImportedProperty>();

    public string hostedDataPath = "http://content.example/scann3d/AssetBundles/";
    public string xmlDocumentName = "propertydata.xml";
    public string platformString = string.Empty;
    public string localXMLPath = string.Empty;

    private string sCleanedXMLURL = string.Empty;

    private void Awake()
    {
        // This object persists across scene loads. Synchonise and ClearAllLoadedData destroy it
        // themselves before reloading scene 0, so Awake runs again with fresh state. The pool
        // created below holds twelve loaders, and GetFreeLoader returns null once all of them are
        // busy.
        DontDestroyOnLoad(this.gameObject);

        //initialises the WWW pool which we get from at loading time
        WWWDataLoaderManager.Initialise(12);
        ApplicationSettings.coroutineManager = GetComponent<CoroutineManager>();

        //our loader settings contains all our bootstrap settings, 
        loaderSettings = new LoaderSettings();

        //our core loader class file, all properties will be loaded through this file
        propertyLoader = new PropertyLoader();

        //copy our bootstrapper settings to our generic settings namespace since they won't change
        loaderSettings.hostedDataPath = hostedDataPath;
        loaderSettings.xmlDocumentName = xmlDocumentName;
        loaderSettings.platformString = platformString;
        loaderSettings.localXMLPath = localXMLPath;
        // GetDataPath reads loaderSettings, so these copies must come before the data path is
        // built below. Changes to the public fields after Awake do not reach loaderSettings.
        loaderSettings.loadFromStreamingAssets = loadFromStreamingAssets;

        //update a final string for the data path format, i.e PATH + PLATFORM_NAME + /
        ApplicationSettings.finalDataPath = GetDataPath();
        ApplicationSettings.currentPlatform = platformString;

        //save our data path to our player prefs so we can access it anywhere we want in the future
        PlayerPrefs.SetString("finalDataPath", GetDataPath());

        //copy our settings string to our global namespace
        sCleanedXMLURL = ApplicationSettings.finalDataPath + loaderSettings.xmlDocumentName;

        // sCleanedXMLURL must already be set here, because DownloadPropertyDatabase may start the
        // online request with it.
        if (autoDownloadDatabase)
        {
            DownloadPropertyDatabase();
        }
    }

    /// <summary>
    /// A copy cached in PlayerPrefs always wins, and the network is only tried when none is stored.
    /// The cached copy stays in use until PlayerPrefs is cleared by Synchonise or
    /// ClearAllLoadedData.
    /// </summary>
    public void DownloadPropertyDatabase() 
    {
        //try to load our local xml from player prefs, if not, load it from disk
        if (!AttemptLoadFromPlayerPrefs())
        {
            //here is our basic callback. This is instead of your 'Start(), Awake()` type behavioural methods
            //used for asynchronous actions ensuring you will only need to utilise the manager methods,
            //as well as make loading data a cleaner experience.
            AttemptOnlineLoadAsync(OnlineXMLCallback);
        }
        else //if we are, just generate our database using the loader settings xml doc
        {
            GeneratePropertyDatabase(localXMLDocument);
        }
    }

    /// <summary>
    /// Keys are stored upper-cased, so pass an upper-case id. An unknown id throws
    /// KeyNotFoundException.
    /// </summary>
    public ImportedProperty GetPropertyFromID(string id) 
    {
        return propertyDatabase[id];
    }

    private void Update()
    {
		// True whenever no pooled loader is busy, including before any load has started.
		IsDoneLoading = !WWWDataLoaderManager.IsLoading();
    }

    /// <summary>
    /// Runs after every Update, so dirty stays set only for the frame in which it was raised.
    /// </summary>
    private void LateUpdate()
    {
        //back to basics
        dirty = false;
    }

    private bool AttemptLoadFromPlayerPrefs() 
    {
        //we cant just load from our playerprefs if theres nothing there, so ensure we have something before
        //hard casting
        if (PlayerPrefs.HasKey(loaderSettings.playerPrefLocation))
        {
            //this is for debugging purposes
            Debug.LogError("Loading from player prefs!");
            //load our xml document from our player prefs, all loaded through a helper method
            localXMLDocument = new XMLDocumentWrapper(PropertyXMLUtility.LoadFromPlayerPrefs(loaderSettings.playerPrefLocation));
            return true;
        }

        return false;
    }

    //asynchronously loads data from a url endpoint
    private void AttemptOnlineLoadAsync(WWWDataLoader.WWWCallback callback)
    {
        //using the pool of WWW objects
		WWWDataLoader loader = WWWDataLoaderManager.GetFreeLoader();

        // Needs a free pooled loader; GetFreeLoader returns null when all are busy.
        loader.LoadWWWAsync(ApplicationSettings.coroutineManager, sCleanedXMLURL, callback);
    }

    //our callback for once our online data has loaded
    private void OnlineXMLCallback(WWW www)
    {
        // A null www or a non-null error leaves both the existing database and the cache
        // untouched.
        if(www != null && www.error == null)
        {
            Debug.LogError("Online sync successful!");    

            // The document is cached before the database is built, so the next
            // DownloadPropertyDatabase call loads from PlayerPrefs and skips the network.
            XMLDocumentWrapper xmlDoc = new XMLDocumentWrapper(PropertyXMLUtility.GenerateDocument(www.text));

            //if our online sync is a success, just save our document and generate our database using 
            //the callback information
            PropertyXMLUtility.SaveToPlayerPrefs(xmlDoc.Get(), loaderSettings.playerPrefLocation);

            Debug.LogError("Saving to player prefs!");

            //this is called at the end of our chain so we can make it last
            GeneratePropertyDatabase(xmlDoc);
        }
        else
        {
			Debug.LogError("Online sync failed!");
        }
    }

    //a generic method to generate our database, wrapping all core functionaltiy together
    public void GeneratePropertyDatabase(XMLDocumentWrapper xmlDoc)
    {
        // Entries are cleared first, so a call replaces the database rather than merging into it.
        propertyDatabase.Clear();

        XMLElementWrapper[] propertyElements = PropertyXMLUtility.GetPropertyElements(xmlDoc.Get());

        for (int i = 0; i < propertyElements.Length; i++)
        {
            ImportedProperty currentProperty = new ImportedProperty();

            // LoadEntry decides the key set. The loop below then overwrites every value with the
            // element's attribute of the same name.
            PropertyXMLUtility.LoadEntry(currentProperty.propertyInfo, propertyElements[i].Get(), false);

            // Indexing with ElementAt instead of foreach avoids enumerating the dictionary while
            // its values are being assigned.
            for (int j = 0; j < currentProperty.propertyInfo.information.Count; j++)
            {
                KeyValuePair<string, string> kvp 
                    = currentProperty.propertyInfo.information.ElementAt(j);

                string sInformation = propertyElements[i].GetAttribute(kvp.Key);

                currentProperty.propertyInfo.information[kvp.Key] = sInformation;
            }

            // Requires the name, bundleURL, thumbnailURL and photobundleURL keys. For example,
            // name "Flat", platformString "Android" and bundleURL "b.unity3d" give
            // "Properties/Flat/Android_b.unity3d".
            currentProperty.propertyInfo.information["bundleURL"] = "Properties/" + currentProperty.propertyInfo.information["name"] + "/" + platformString + "_" + currentProperty.propertyInfo.information["bundleURL"];
            currentProperty.propertyInfo.information["thumbnailURL"] = "Properties/" + currentProperty.propertyInfo.information["name"] + "/" + platformString + "_" + currentProperty.propertyInfo.information["thumbnailURL"];
            currentProperty.propertyInfo.information["photobundleURL"] = "Properties/" + currentProperty.propertyInfo.information["name"] + "/" + platformString + "_" + currentProperty.propertyInfo.information["photobundleURL"];

            //hard add our database entry
            propertyDatabase.Add(propertyElements[i].GetAttribute("id").ToUpper(), currentProperty);
			
            // Reached only if the Add above succeeded; a duplicate upper-cased id throws there and
            // ends the loop. Each of these three calls requests its own pooled loader.
            propertyLoader.DownloadThumbnailBundleAsync(currentProperty, WWWDataLoaderManager.GetFreeLoader());

            propertyLoader.AttemptPropertyLoadFromCache(currentProperty, WWWDataLoaderManager.GetFreeLoader());

            propertyLoader.AttemptPhotoLoadFromCache(currentProperty, WWWDataLoaderManager.GetFreeLoader());

            Debug.Log("Adding: " + propertyElements[i].GetAttribute("id").ToUpper() + " to the property database.");
        }
    }

    /// <summary>
    /// Order matters: wipe the cached XML and the stored data path, destroy this persistent object
    /// and the loaded property, then reload scene 0. Destroy takes effect at the end of the frame.
    /// </summary>
    public void Synchonise()
    {
        UnloadBundles();
        PlayerPrefs.DeleteAll();
        Destroy(this.gameObject);
        Destroy(GameObject.Find("LoadedProperty"));

        Application.LoadLevel(0);
    }

	public void DownloadProperty(ImportedProperty property) {

        propertyLoader.DownloadPropertyBundleAsync(property, WWWDataLoaderManager.GetFreeLoader());
		
	}
    
    public void DownloadPhotoBundle(ImportedProperty property) {

        propertyLoader.DownloadPhotoBundleAsync(property, WWWDataLoaderManager.GetFreeLoader());
        
    }

    public void UnloadBundles()
    {
        //since this is a deprecated property option, im leaving this here.
        Debug.Log("S3DLOG: |Deprecated| Unloading Property Bundles.");
    }

    /// <summary>
    /// Unity also calls a method named Reset in the editor when the component is added or reset
    /// from the inspector. When the database comes from PlayerPrefs, it is rebuilt before
    /// selectedProperty is cleared.
    /// </summary>
    public void Reset() {
        UnloadBundles();    	
        DownloadPropertyDatabase();     
        selectedProperty = null;
    }

    public string GetDataPath() 
    {
        if (loaderSettings.loadFromStreamingAssets)
        {
            return "file://" + Application.streamingAssetsPath + "/Bundles/";
        }
        else
        {
            // The result always ends in exactly one slash; "a/b//" and "a/b" both become "a/b/".
            return loaderSettings.hostedDataPath.TrimEnd('/') + "/";
        }
    }

    /// <summary>
    /// Reachability only says a network route exists, not that the host answers.
    /// </summary>
    public bool IsOnline()
    {
        NetworkReachability reachability = Application.internetReachability;

        switch (reachability)
        {
            case NetworkReachability.NotReachable:
                {
                    return false;
                }
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                {
                    return true;
                }
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                {
                    return true;
                }
            default:
                {
                    return false;
                }
        }
    }
    
	/// <summary>
	/// Same teardown as Synchonise, but also empties Unity's asset bundle cache, so bundles are
	/// downloaded again.
	/// </summary>
	public void ClearAllLoadedData() {
		UnloadBundles();

		PlayerPrefs.DeleteAll();
        Caching.CleanCache();
		Destroy(this.gameObject);
		Destroy(GameObject.Find("LoadedProperty"));
        
		Application.LoadLevel(0);
	}
}

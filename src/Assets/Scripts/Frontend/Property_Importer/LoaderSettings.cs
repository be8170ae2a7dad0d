/// <summary>
/// Settings for property loading: the hosted data location and XML file name, editor export
/// folders, and the PlayerPrefs key for the stored XML.
/// </summary>
public class LoaderSettings
{
	//Platform independent stuff
	public bool loadFromStreamingAssets = false;
	public string hostedDataPath = "http://bundles.example/data/AssetBundles/";
	public string xmlDocumentName = "propertydata.xml";
	public string platformString = string.Empty;
	
	//For Editor only
	public string localXMLPath = string.Empty;
	public string bundleExportPath = "Export/";
	public string xmlExportPath = "Export/";
	public string playerPrefLocation = "propertyXML";
}

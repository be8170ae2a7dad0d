/*
 * Starts asynchronous downloads for an ImportedProperty on a WWWDataLoader and routes each result
 * to the property's matching callback. Online URLs are ApplicationSettings.finalDataPath plus a
 * URL entry from PropertyInfo, and coroutines run on ApplicationSettings.coroutineManager, so both
 * must be set beforehand. Model and photo bundles go through the bundle cache, and thumbnails come
 * either as a bundle or as a plain image. A loader handles one request at a time and drops any
 * request made while it is busy, so parallel downloads need separate loaders.
 */
using UnityEngine;

//////////////////////////////////////////////////////////////////////////////////////////
public class PropertyLoader
{
	//////////////////////////////////////////////////////////////////////////////////////
	// Public Methods
	
	//////////////////////////////////////////////////////////////////////////////////////
	public PropertyLoader()
	{
		
	}
	//////////////////////////////////////////////////////////////////////////////////////
	public void DownloadPhotoBundleAsync(ImportedProperty property, WWWDataLoader dataLoader)
	{
		// The photo bundle URL is appended to finalDataPath, so finalDataPath must end with its
		// separator.
		dataLoader.LoadWWWBundleAsync(ApplicationSettings.coroutineManager, ApplicationSettings.finalDataPath + property.propertyInfo.Find("photobundleURL"), property.PhotoLoadedCallback);
	}
	//////////////////////////////////////////////////////////////////////////////////////
	public void DownloadPropertyBundleAsync(ImportedProperty property, WWWDataLoader dataLoader)
	{
		// Only an AVAILABLE property starts a download, so repeated calls while DOWNLOADING or
		// after loading do nothing.
		if (property.importState == PropertyImportState.AVAILABLE)
		{
			property.importState = PropertyImportState.DOWNLOADING;
			// Stored so ImportedProperty.UpdateProgress can poll this loader.
			property.loader = dataLoader;

			dataLoader.LoadWWWBundleAsync(ApplicationSettings.coroutineManager, ApplicationSettings.finalDataPath + property.propertyInfo.Find("bundleURL"), property.PropertyLoadedCallback);
		}
	}
	///////////////////////////////////////////////////////////////////////////////////////
	public void DownloadThumbnailBundleAsync(ImportedProperty property, WWWDataLoader dataLoader)
	{
		Debug.Log ("Thumbnail Loading from: " + ApplicationSettings.finalDataPath + property.propertyInfo.Find("thumbnailURL"));

		dataLoader.LoadWWWBundleAsync(ApplicationSettings.coroutineManager, ApplicationSettings.finalDataPath + property.propertyInfo.Find("thumbnailURL"), property.ThumbnailBundleLoadedCallback);
	}
	///////////////////////////////////////////////////////////////////////////////////////
	public void DownloadThumbnailAsync(ImportedProperty property, WWWDataLoader dataLoader)
	{
		Debug.Log ("Thumbnail Loading from: " + ApplicationSettings.finalDataPath + property.propertyInfo.Find("thumbnailURL"));

		dataLoader.LoadWWWAsync(ApplicationSettings.coroutineManager, ApplicationSettings.finalDataPath + property.propertyInfo.Find("thumbnailURL"), property.ThumbnailLoadedCallback);
	}
	///////////////////////////////////////////////////////////////////////////////////////
	public void DownloadOfflineThumbnailAsync(ImportedProperty property, WWWDataLoader dataLoader)
	{
		// The offline path reads from the Thumbnails folder in streaming assets instead of
		// finalDataPath.
		string path = Application.streamingAssetsPath + "/Thumbnails/";

		Debug.Log ("Thumbnail Loading from: " + path + property.propertyInfo.Find("thumbnailURL"));

		dataLoader.LoadWWWAsync(ApplicationSettings.coroutineManager, path + property.propertyInfo.Find("thumbnailURL"), property.ThumbnailLoadedCallback);
	}
	///////////////////////////////////////////////////////////////////////////////////////

	public bool AttemptPropertyLoadFromCache(ImportedProperty property, WWWDataLoader dataLoader)
	{
		// Version 1 matches WWWDataLoader's fixed Version, so this check and
		// LoadFromCacheOrDownload refer to the same cache entry; when nothing is cached this
		// returns false and starts nothing.
		if (Caching.IsVersionCached(ApplicationSettings.finalDataPath + property.propertyInfo.Find("bundleURL"), 1))
		{
			this.DownloadPropertyBundleAsync(property, dataLoader);

			return true;
		}

		return false;
	}

	public bool AttemptPhotoLoadFromCache(ImportedProperty property, WWWDataLoader dataLoader)
	{
		// Uses the same version-1 rule as the model bundle check; returns false without starting a
		// download.
		if (Caching.IsVersionCached(ApplicationSettings.finalDataPath + property.propertyInfo.Find("photobundleURL"), 1))
		{
			this.DownloadPhotoBundleAsync(property, dataLoader);
			return true;
		}
	
		return false;
	}
}

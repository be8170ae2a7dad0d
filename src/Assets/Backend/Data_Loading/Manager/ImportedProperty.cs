/*
 * Holds one property's metadata, download progress and loaded assets, and receives the callbacks
 * fired when its model, photo and thumbnail downloads finish. PropertyLoader starts the downloads
 * and stores the WWWDataLoader here, so UpdateProgress can poll it and set the dirty flag. The
 * model callback loads a prefab named after the "name" entry and moves importState to READYTOVIEW
 * or UNAVAILABLE. The photo callback collects every Texture2D, and the thumbnail callbacks fill or
 * replace the initial image. Unload releases every bundle that is still referenced.
 */
using UnityEngine;
using System.Collections.Generic;

//////////////////////////////////////////////////////////////////////////////////////////
public class ImportedProperty
{
	public PropertyInfo propertyInfo;
	/// <summary>
	/// Percentage in the 0 to 100 range when a request is active; Complete sets it to 100 on
	/// success.
	/// </summary>
	public float downloadPercent = 0.0f;
	public float scale = 1.0f;
	public AssetBundle assetBundle;
	public AssetBundle photoBundle;
	public AssetBundle thumbnailBundle;
	public GameObject propertyMesh;
	public List<Texture2D> photoTextures = new List<Texture2D>();
	/// <summary>
	/// Set by progress and thumbnail updates; nothing in this class clears it.
	/// </summary>
	public bool dirty = false;
	public PropertyUI ui;
	/// <summary>
	/// Starts as AVAILABLE; PropertyLoader sets DOWNLOADING and the model callbacks end in
	/// READYTOVIEW or UNAVAILABLE.
	/// </summary>
	public PropertyImportState importState;
	/// <summary>
	/// UpdateProgress dereferences this, so it must only run after DownloadPropertyBundleAsync has
	/// stored a loader.
	/// </summary>
	public WWWDataLoader loader;
	
	//////////////////////////////////////////////////////////////////////////////////////
	public ImportedProperty()
	{
		this.propertyInfo = new PropertyInfo();
		// Placeholder that ThumbnailLoadedCallback fills in place, while
		// ThumbnailBundleLoadedCallback destroys it and swaps in a new texture.
		this.propertyInfo.initialImage = new Texture2D(1024, 1024);
		this.importState = PropertyImportState.AVAILABLE;
	}

	//////////////////////////////////////////////////////////////////////////////////////
	public void UpdateProgress()
	{
		// The loader reports 0 to 1, so 0.42 becomes 42; with no active request it reports -1,
		// giving -100.
		this.downloadPercent = loader.GetProgress() * 100.0f;
		this.dirty = true;
	}
	//////////////////////////////////////////////////////////////////////////////////////
	void Complete(AssetBundle a_bundle)
	{
		this.assetBundle = a_bundle;

		if (this.assetBundle == null)
		{
			this.importState = PropertyImportState.UNAVAILABLE;
			Debug.LogError("Asset bundle is null!");
			return;
		}
		
		this.downloadPercent = 100.0f;
		// For a name entry of "Villa" this loads the asset "Villa_prefab"; a missing asset yields
		// null and ends in UNAVAILABLE.
		this.propertyMesh = this.assetBundle.Load(this.propertyInfo.Find("name") + "_prefab") as GameObject;

		Debug.Log("unloading bundle");
		// Unload(false) frees the bundle's data but keeps objects already loaded from it, so
		// propertyMesh stays usable.
		this.assetBundle.Unload(false);
		
		if (this.propertyMesh != null)
		{
			this.importState = PropertyImportState.READYTOVIEW;
		}
		else
		{
			this.importState = PropertyImportState.UNAVAILABLE;
		}
	}
	//////////////////////////////////////////////////////////////////////////////////////
	public void Cleanup()
	{
	}
	//////////////////////////////////////////////////////////////////////////////////////
	// Private Callback Methods

	//////////////////////////////////////////////////////////////////////////////////////
	public void PropertyLoadedCallback(WWW www)
	{
		if (www.assetBundle == null)
		{
			Debug.LogError ("Bundle failed to load!");
			this.importState = PropertyImportState.UNAVAILABLE;
		}
		else
		{
			Debug.Log("Bundle loaded successfully");
			this.Complete(www.assetBundle);
		}

		// Stored whether or not loading succeeded, so Unload later sees this same bundle
		// reference.
		this.assetBundle = www.assetBundle;
	}
	//////////////////////////////////////////////////////////////////////////////////////
	public void PhotoLoadedCallback(WWW www)
	{
		Debug.Log("Photos have been loaded! ");

		this.photoBundle = www.assetBundle;

		if (this.photoBundle == null)
		{
			return;
		}

		// All textures are loaded before Unload(false), which keeps those loaded objects alive.
		Object[] textures = this.photoBundle.LoadAll(typeof(Texture2D));
		this.photoBundle.Unload(false);

		for (int i = 0; i < textures.Length; i++)
		{
			Texture2D texture = textures[i] as Texture2D;
			this.photoTextures.Add(texture);
		}
	}
	///////////////////////////////////////////////////////////////////////////////////////
	public void ThumbnailBundleLoadedCallback(WWW www)
	{
		if (www.assetBundle == null)
		{
			return;
		}

		Debug.Log("Thumbnail: " + www.assetBundle.mainAsset.name + " has been loaded! ");

		this.thumbnailBundle = www.assetBundle;

		// The old placeholder is destroyed before its reference is overwritten, so its texture
		// memory is released.
		Object.Destroy(this.propertyInfo.initialImage);
		// The first asset in the bundle is taken as the thumbnail.
		this.propertyInfo.initialImage = (Texture2D)this.thumbnailBundle.LoadAll()[0];
		this.thumbnailBundle.Unload(false);
		this.dirty = true;
	}
	//////////////////////////////////////////////////////////////////////////////////////
	public void ThumbnailLoadedCallback(WWW www)
	{
		Debug.Log("Thumbnail has been loaded.");
		
		// Unity replaces the texture's contents with the downloaded image and resizes it to match.
		www.LoadImageIntoTexture(this.propertyInfo.initialImage);
		this.dirty = true;
	}
	//////////////////////////////////////////////////////////////////////////////////////
	//Unloads all asset bundles held by this property
	public void Unload()
	{
		if (this.assetBundle != null)
		{
			// Unload(true) also destroys objects loaded from the bundle, such as propertyMesh and
			// the photo textures.
			this.assetBundle.Unload(true);
		}
		
		if (this.photoBundle != null)
		{
			this.photoBundle.Unload(true);
		}
		
		if (this.thumbnailBundle != null)
		{
			this.thumbnailBundle.Unload(true);
		}
	}
}

/*
 * Stores a property's metadata as string pairs, pre-filled with 14 keys set to "Unknown", so Find
 * on those keys succeeds before any XML has been loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropertyInfo
{
	public Texture2D initialImage;
	public Dictionary<string, string> information = new Dictionary<string, string>();

	/////////////////////////////////////////////////////////////////////////////////////////
	public PropertyInfo()
	{
		this.Add ("name", "Unknown");
		this.Add ("tagline", "Unknown");
		this.Add ("description", "Unknown");
		this.Add ("suburb", "Unknown");
		this.Add ("postcode", "Unknown");
		this.Add ("state", "Unknown");
		this.Add ("country", "Unknown");
		this.Add ("address", "Unknown");
		this.Add ("price", "Unknown");
		this.Add ("status", "Unknown");
		this.Add ("bundleSize", "Unknown");
		this.Add ("photobundleURL", "Unknown");
		this.Add ("bundleURL", "Unknown");
		this.Add ("thumbnailURL", "Unknown");
	}
	/////////////////////////////////////////////////////////////////////////////////////////
	public void Add(string key, string value)
	{
		// Dictionary.Add throws on a key that already exists, so this cannot change any of the
		// preset keys; change them through information instead.
		this.information.Add (key, value);
	}
	/////////////////////////////////////////////////////////////////////////////////////////
	public string Find(string key)
	{
		// A key that was never added throws KeyNotFoundException rather than returning null.
		return this.information[key]; 
	}
}

/*
 * Runs one WWW request at a time for its caller. Each Load method refuses while IsBusy, stores the
 * callback and starts DownloadAndCache on the given CoroutineManager. The coroutine waits for the
 * cache system, uses LoadFromCacheOrDownload with Version for bundles or a plain WWW otherwise,
 * and waits for completion. On success it calls the callback, and in every finished case Reset
 * clears the busy flag, callback and request. The progress readers return -1 while no request
 * exists.
 */
using UnityEngine;
using System.Collections;

//////////////////////////////////////////////////////////////////////////////////////////
//
//Heavily based off of Unity's recommended WWW class methods and uses its own coroutine system
//for encapsulation purposes
//
//////////////////////////////////////////////////////////////////////////////////////////
public class WWWDataLoader
{
	/// <summary>
	/// The WWW is disposed by the coroutine's using block after the callback returns, so callbacks
	/// take what they need instead of keeping the request.
	/// </summary>
	public delegate void WWWCallback(WWW www);
	
	///////////////////////////////////////////////////////////////////////
	public WWWCallback loadedCallback;
	///////////////////////////////////////////////////////////////////////
	public WWW www
	{
		get;
		private set;
	}

	/// <summary>
	/// Passed to LoadFromCacheOrDownload; fixed at 1, which PropertyLoader's cache checks also use.
	/// </summary>
	int version;
	///////////////////////////////////////////////////////////////////////
	public int Version
	{
		get { return this.version; }
		private set { this.version = value; }
	}
	///////////////////////////////////////////////////////////////////////
	public bool IsBusy
	{
		get;
		protected set;
	}
	///////////////////////////////////////////////////////////////////////
	public WWWDataLoader ()
	{
		this.Version = 1;
		this.IsBusy = false;
		this.www = null;
	}
	///////////////////////////////////////////////////////////////////////
	public void LoadWWWAsync(CoroutineManager coroutineManager, string fileURL, WWWCallback callback = null)
	{
		// A call made while busy is logged and dropped, not queued, and its callback is never
		// stored.
		if (this.IsBusy)
		{
			Debug.LogError("Data Loader is currently loading a bundle.");
			return;
		}

		// Cleared before the coroutine runs, so GetProgress reports -1 until the request exists,
		// which can take several frames while caching isn't ready.
		this.www = null;
		this.IsBusy = true;
		this.loadedCallback = callback;
		
		coroutineManager.StartCoroutine( DownloadAndCache (fileURL) );		
	}
	///////////////////////////////////////////////////////////////////////
	public void LoadWWWBundleAsync(CoroutineManager coroutineManager, string fileURL, WWWCallback callback = null)
	{
		if (this.IsBusy)
		{
			Debug.LogError("Data Loader is currently loading a bundle.");
			return;
		}
		
		this.www = null;
		this.IsBusy = true;
		this.loadedCallback = callback;
		
		coroutineManager.StartCoroutine( DownloadAndCache (fileURL, true) );		
	}
	///////////////////////////////////////////////////////////////////////
	public float GetProgress()
	{
		if (this.www == null)
		{
			// -1 tells "no request" apart from a request at 0 progress.
			return -1.0f;
		}
		
		return this.www.progress;
	}
	///////////////////////////////////////////////////////////////////////
	public float GetDownloadedBytes()
	{
		if (this.www == null)
		{
			return -1.0f;
		}
		
		return this.www.bytesDownloaded;
	}
	///////////////////////////////////////////////////////////////////////
	// Private Methods
	///////////////////////////////////////////////////////////////////////
	void Reset()
	{
		// Clearing IsBusy is what lets the next Load call through; without it every later call
		// would be refused.
		this.IsBusy = false;
		this.loadedCallback = null;
		this.www = null;
	}
	///////////////////////////////////////////////////////////////////////
	IEnumerator DownloadAndCache(string fileURL, bool isBundle = false)
	{
		// Wait for the Caching system to be ready
		while (!Caching.ready)
		{
			// Waits one frame per check.
			yield return null;
		}

		// Load the AssetBundle file from Cache or Download it.
		WWW requestWWW = isBundle ? WWW.LoadFromCacheOrDownload(fileURL, this.Version) : new WWW (fileURL);
		// Published here so GetProgress and GetDownloadedBytes can read it while the download
		// runs.
		this.www = requestWWW;

		using (requestWWW)
		{
			// Wait for download to complete
			yield return this.www;

			// Handle Errors
			if (this.www.error != null)
			{
				// On error the callback is skipped and only a log entry remains; Reset still frees
				// the loader for reuse.
				Debug.LogError(this.www.error.ToString());
				this.Reset();
				yield break;          
			}
    
			// Callback
			if (this.loadedCallback != null)
			{
				// The callback runs before Reset, so IsBusy is still true and a new load on this
				// same loader started from inside the callback is refused.
				this.loadedCallback(this.www);
			}

			this.Reset();
		} // end 'using'
	}
}

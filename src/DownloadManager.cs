using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DownloadManager : MonoBehaviour {
	/// <summary>
	/// Static flag readable by other scripts while any download coroutine is still running.
	/// </summary>
	public static bool loading = false;
	/// <summary>Download coroutines still running.</summary>
	static int running = 0;

	public static AssetBundle bundle = null;
	string Space2Bundle = "https://bundles.example/u/000000000/golemo.unity3d";
	string Space3Bundle = "https://bundles.example/u/000000000/golemo.unity3d";
	string ExtraBundle = "https://bundles.example/u/000000000/golemo.unity3d";
  
	void Awake()
	{
		transform.name = "DownloadManager";
		// The manager survives scene loads so its downloads and the cached bundle outlive the
		// scene that started them.
		DontDestroyOnLoad(gameObject);
	}
		
		public void DownloadAssets( string what )
		{
		running++;
		loading = true;
		StartCoroutine( DownloadAndCache( what ) );

		}
	public void PrepareAssets( string what )
	{
		running++;
		loading = true;
		StartCoroutine( DownloadAndCacheAndBundle( what ) );
		
	}
	IEnumerator DownloadAndCache( string what )
	{
		// An unknown key leaves the url empty.
		string url = string.Empty;
		
		switch(what)
		{
		case "mapa1":
			url = Space2Bundle;
			break;
		case "mapa2":
			url = Space3Bundle;
			break;
		case "extra":
			url = ExtraBundle;
			break;
		}
		
		// Wait for the Caching system to be ready
		while (!Caching.ready)
			yield return null;
		
		// Load the AssetBundle file from Cache if it exists with the same version or download and store it in the cache
		using(WWW www = WWW.LoadFromCacheOrDownload( url, 0 ) )
		{
			yield return www;
			if (www.error != null)
			{
				// The flag is cleared before throwing, otherwise it would stay set forever after a
				// failed download.
				loading = --running > 0;
				throw new System.Exception("WWW download had an error:" + www.error);
			}    

			// This path only fills the cache; the bundle itself is not kept.
			www.Dispose();
			loading = --running > 0;
		}		
	}
	
		IEnumerator DownloadAndCacheAndBundle( string what )
	{
		string url = string.Empty;
		
		switch(what)
		{
		case "mapa1":
			url = Space2Bundle;
			break;
		case "mapa2":
			url = Space3Bundle;
			break;
		case "extra":
			url = ExtraBundle;
			break;
		}
		
		// Wait for the Caching system to be ready
		while (!Caching.ready)
			yield return null;
		
		// Load the AssetBundle file from Cache if it exists with the same version or download and store it in the cache
		using(WWW www = WWW.LoadFromCacheOrDownload( url, 0 ) )
		{
			yield return www;
			if (www.error != null)
			{
				loading = --running > 0;
				throw new System.Exception("WWW download had an error:" + www.error);
			}    

			// The bundle is stored in a static field so other scenes can load from it after this
			// download finishes. One held from an earlier call is unloaded first, as the same
			// files can't be loaded twice.
			if (bundle != null)
				bundle.Unload(false);
			bundle = www.assetBundle;
			
			www.Dispose();
			loading = --running > 0;
		}		
	}
}

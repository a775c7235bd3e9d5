/*
 * Keeps a static registry of loaded AssetBundles, each stored under a caller-chosen key.
 * DownLoadAndCache is a coroutine that loads a bundle from the cache or the network and registers
 * it. Get then looks up the bundle or an asset in it by key. UnLoad and Clear release bundles and
 * drop their entries. While a download runs, a coroutine loop keeps load_progress and loop_counter
 * up to date, and getProgress and getLoopCounter read them back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class AssetBundleManager
{
    /// <summary>
    /// One registry entry: the loaded bundle together with the URL and version used to fetch it.
    /// </summary>
    private class AssetBundleRef {
        public AssetBundle assetBundle;
        public int version;
        public string url;
        public AssetBundleRef(string strUrlIn, int intVersionIn) {
            url = strUrlIn;
            version = intVersionIn;
        }
    }
    
    /// <summary>
    /// Key to loaded bundle; an entry is added only after a successful download, so a present key
    /// normally means a usable bundle.
    /// </summary>
    static Dictionary<string, AssetBundleRef> m_DictAssetBundleRefs;
    /// <summary>
    /// Shared by all downloads; each frame of a pending download overwrites it with that download's
    /// progress.
    /// </summary>
    private static float load_progress;
    /// <summary>
    /// Counts frames spent waiting on any bundle download and is never reset here.
    /// </summary>
    public static int loop_counter = 0;
    
    static AssetBundleManager() {
        m_DictAssetBundleRefs = new Dictionary<string, AssetBundleRef>();
    }
    
    /// <summary>
    /// Returns the registered bundle for the key, or null if no entry exists.
    /// </summary>
    public static AssetBundle Get( string ab_name ) {
        string name = ab_name;
        AssetBundleRef abRef;

        if (m_DictAssetBundleRefs.TryGetValue(name, out abRef)) {
        	return abRef.assetBundle;
        }

        return null;
    }
    

	/// <summary>
	/// Looks the asset up by name in the keyed bundle; returns null when the key, the bundle or the
	/// asset is missing.
	/// </summary>
	public static UnityEngine.Object Get( string ab_name, string file_name ) {
        string name = ab_name;
        AssetBundleRef abRef;
        Debug.Log ( "AssetBundleManager Get " + ab_name + ";file_name=" + file_name );
        if (m_DictAssetBundleRefs.TryGetValue(name, out abRef)) {
        	if( abRef == null ) {
        		Debug.Log ( "AssetBundleManager Get abRef is null" );
        		return null;
        	}
        	if(abRef.assetBundle != null){
        		Debug.Log ( "AssetBundleManager Get Success1" );
        		UnityEngine.Object retObject = abRef.assetBundle.LoadAsset( file_name );
        		Debug.Log ( "AssetBundleManager Get Success2" );
        		if( retObject == null ){
        			Debug.Log ( "AssetBundleManager Get retObject is null" );
        			return null;
        		}
       			return retObject;
        	} else {
        		Debug.Log ( "AssetBundleManager Get abRef.assetBundle is null" );
        	}
        }
        
    	return null;
    }
 	
 	public static float getProgress(){
 		return load_progress;
 	} 
 	public static float getLoopCounter(){
 		return loop_counter;
 	}
	
    /// <summary>
    /// AssetBundleをロード（ダウンロード/キャッシュから読込み）し、管理対象に登録する
    /// </summary>
	public static IEnumerator DownLoadAndCache( string url, int ver, uint crc, string key_name=null) {
    		
		// Without an explicit key the full URL becomes the registry key.
		if(key_name == null){
			key_name = url;
		}
    		
		if(Caching.IsVersionCached (url,ver)){
			Debug.Log("AssetBundleのキャッシュが残っています.url=" + url + " ver=" + ver);
		} else {
			Debug.Log("AssetBundleのキャッシュが残っていません.url=" + url + " ver=" + ver);
		}
		// A key already registered ends the coroutine after one frame without reloading, so
		// repeated calls for the same key do not download twice.
		if( m_DictAssetBundleRefs.ContainsKey( key_name ) ) {
			yield return null;
		} 
		else {
			string bundle_url = url;
			DateTime dt = DateTime.Now;
			string time_stamp = "?time=" + dt.ToString("yyyyMMddHHmm");
			// The cache has to be ready before LoadFromCacheOrDownload is used.
			while (!Caching.ready)
				yield return null;
 
			Debug.Log("DownLoadAndCache ================== 001");
			//CRC
			string crcUrl = url + ".data";
			// A companion file at url + ".data" is fetched first and its text is read as an
			// unsigned checksum.
			WWW wwwCrc = new WWW( crcUrl );

			while(!wwwCrc.isDone){
				yield return null;
			}
			yield return wwwCrc;
			uint downloadedCrc = 0;
			// The checksum counts only when the request had no error and the whole text parses as
			// a uint; otherwise downloadedCrc stays 0 and nothing is written to PlayerPrefs.
			bool crcParsed = wwwCrc.error == null && uint.TryParse( wwwCrc.text, out downloadedCrc );
			if ( !crcParsed ) {
				Debug.Log ("WWW CRC Error : " + wwwCrc.error + "<URL>" + crcUrl );
			}
			

			// The bundle comes from the local cache when this URL and version are cached, and is
			// downloaded otherwise; the crc argument is passed to Unity for its checksum check.
			WWW www = WWW.LoadFromCacheOrDownload (bundle_url, ver, crc);
			
			// Polls once per frame, publishing progress so a loading screen can read it through
			// getProgress.
			while(!www.isDone){
				loop_counter++;
				load_progress = www.progress;
    			yield return null;
			}

			yield return www;
	    	if ( www.error != null ) {
	    		Debug.Log ("WWW DonwLoad Error : " + www.error + "<URL>" + bundle_url );
	    	}
	    	else {
				// Registers only on success; a failed download leaves no entry, which is how
				// callers such as Stg2AbMan detect the failure through Get.
				AssetBundleRef abRef = new AssetBundleRef(bundle_url,ver);
		    	abRef.assetBundle = www.assetBundle;
				m_DictAssetBundleRefs.Add(key_name, abRef);
				AssetBundleRef r;
				if (m_DictAssetBundleRefs.TryGetValue(key_name, out r)) {
					Debug.Log("AssetBundle Name: " + key_name);
				}
	    	}
	    	// Written whether or not the bundle loaded, once the checksum has been read.
	    	if ( crcParsed ) {
	    		PlayerPrefs.SetString( key_name, downloadedCrc.ToString() );
	    	}
			
			//AssetBundleオブジェクトの解放は管理側が責任を持つ
			// WWWオブジェクトを開放する
	    	www.Dispose();
	    }
	}

    /// <summary>
    /// Unloads the bundle, also unloading its loaded assets when all_objects is true, then removes
    /// the key so a later DownLoadAndCache loads it again; unknown keys are ignored.
    /// </summary>
    public static void UnLoad( string ab_name, int ver, bool all_objects )
    {
        string name = ab_name;
        AssetBundleRef abRef;
        if (m_DictAssetBundleRefs.TryGetValue(name, out abRef)) {

            abRef.assetBundle.Unload(all_objects);
            abRef.assetBundle = null;
            m_DictAssetBundleRefs.Remove(name);
		}
    }

	
	/// <summary>
	/// Unloads every bundle together with all of its loaded assets, then empties the registry.
	/// </summary>
	public static void Clear()
	{
		foreach( KeyValuePair<string, AssetBundleRef> pair in m_DictAssetBundleRefs ){
			pair.Value.assetBundle.Unload(true);
			pair.Value.assetBundle = null;
		}
	    m_DictAssetBundleRefs.Clear();
	}

}

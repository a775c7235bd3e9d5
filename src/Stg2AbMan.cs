/*
 * Downloads the game's three asset bundles from a server and serves assets to the rest of the
 * game. Init builds the server URL and the per-bundle version and checksum tables. Load is a
 * coroutine that fetches each bundle in turn through AssetBundleManager, stops at the first
 * failure and reports its state through IsLoadWait, IsLoadFailed and GetProgress. Get looks for an
 * asset in a bundle first and falls back to Resources.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// MonoSingleton is expected to call Init before Load is started.
/// </summary>
public class Stg2AbMan : MonoSingleton<Stg2AbMan> {
    private Dictionary<string, int> m_AssetBundleList;
    private Dictionary<string, uint> m_AssetBundleCrcList;
    private Dictionary<string, string> m_AssetBundlePrefsList;
    private string m_ServerUrl;
    private bool   m_IsLoadWait;
    private bool   m_IsLoadFailed;
    private int    m_NowProgress;
    private int    m_EndProgress;
	
    private bool m_sound_file_load;
    private bool m_target_os_android;
    private bool m_target_os_ios;

    public override void Init()
    {
        m_IsLoadFailed = false;
        m_IsLoadWait = true;
        m_NowProgress = 0;
        m_EndProgress = 0;
		//ServerURLを設定
        //バージョンに応じたフォルダ名をURLに付与
		m_ServerUrl = Environment.GetEnvironmentVariable("ASSET_SERVER_URL") ?? "https://cdn.example/asset/";
		// Bundles are read from a folder for android and the app version, e.g.
		// <server>/android/<version>/sound.
		m_ServerUrl += "android/" + GameConfig.APP_VERSION + "/";
		
        //取得対象のAssetBundle一覧(アセット種別、バージョン)
        //アセットを修正したら、バージョンを上げることを忘れずに
        //バージョンを上げないとキャッシュが使われちゃいます
		m_AssetBundleList = new Dictionary<string, int>();
        m_AssetBundleList.Add("sound", 3);//ここのバージョンを変更
        m_AssetBundleList.Add("picture", 3);//ここのバージョンを変更
        m_AssetBundleList.Add("bosscap", 3);//ここのバージョンを変更
        
        // Expected checksum per bundle, passed through to LoadFromCacheOrDownload; a missing entry
        // means 0.
        m_AssetBundleCrcList = new Dictionary<string, uint>();
        m_AssetBundleCrcList.Add("sound", 1706177645);
        m_AssetBundleCrcList.Add("picture", 1823110432);
        m_AssetBundleCrcList.Add("bosscap", 390690263);

        // Maps each bundle to a name string.
        m_AssetBundlePrefsList = new Dictionary<string, string>();
        m_AssetBundlePrefsList.Add("sound", "AssetBundleCRCSound");
        m_AssetBundlePrefsList.Add("picture", "AssetBundleCRCPicture");
        m_AssetBundlePrefsList.Add("bosscap", "AssetBundleCRCBosscap");

	}

    /// <summary>
    /// Loads the bundles one after another; yield the coroutine until it ends, then check
    /// IsLoadFailed.
    /// </summary>
    public IEnumerator Load()
    {

        m_IsLoadWait = true;
        m_IsLoadFailed = false;
		m_NowProgress = 0;
        m_EndProgress = m_AssetBundleList.Count;

        Dictionary<string, int> asset_bundle = m_AssetBundleList;
        string server_url = m_ServerUrl;

        foreach (KeyValuePair<string, int> ab in asset_bundle) {
            
        	uint crc = 0;
            if (!m_AssetBundleCrcList.TryGetValue(ab.Key, out crc)) {
                crc = 0;
            }
            string url = server_url + ab.Key;
            int ver = ab.Value;
            // Takes the text after the last '/', which equals the dictionary key, e.g. ".../sound"
            // gives "sound".
            string ab_name = url.Substring(url.LastIndexOf("/") +1);
			
            m_target_os_android = true;
            m_target_os_ios = false;
            
            // The bundle name is used as the registry key, so Get(ab_name) can find it afterwards.
            yield return StartCoroutine( 
              AssetBundleManager.DownLoadAndCache( url, ver, crc, ab_name )
            );

			// A null lookup means the download did not register the bundle, so loading stops and
			// the remaining bundles are skipped.
			if( AssetBundleManager.Get( ab_name ) == null ){
				Debug.Log ("AssetBundle.Get Failed ab_name=" + ab_name );
				m_IsLoadFailed = true;
				break;
			}

			// ローダー終了間際にサウンドファイルのロードを行う
			if( ab_name == "sound" ){
				// Sound loading needs the sound bundle to be registered first.
				MySound.Load();
			}
			
			m_NowProgress++;
        }
        // Cleared even after a failure, so a waiting loader must also check IsLoadFailed.
        m_IsLoadWait = false;
        // Emptying the list means a later Load call fetches nothing.
        m_AssetBundleList.Clear();
        yield return null;
    }
 
	/// <summary>
	/// Bundles are searched by bare file name, and Resources by the full path.
	/// </summary>
	public UnityEngine.Object Get( string ab_name, string file_path ){
		UnityEngine.Object retObj;
		
		// file名部分の文字列が必要なため、小細工
		int pos = file_path.LastIndexOf("/")+1;
		string path_file = null;
		// Drops the directory part, e.g. "True/ItemTex/exp_item" becomes "exp_item".
		path_file = file_path.Substring(pos); // pathの位置＋長さで切り出し（最後までコピー）	

		// まずはアセットバンドルから探す
		retObj = AssetBundleManager.Get( ab_name, path_file);
		// 見つからない場合はリソースフォルダ内
		if( retObj == null ){
			// When the bundle lacks the asset, the same path is tried in the Resources folders.
			retObj = Resources.Load(file_path);
		}
		return retObj;
	}

    public bool IsLoadWait()
    {
        return m_IsLoadWait;
    }

    public bool IsLoadFailed()
    {
        return m_IsLoadFailed;
    }

    /// <summary>
    /// Bundles are released together with their assets when the application quits.
    /// </summary>
    void OnApplicationQuit()
    {
        AssetBundleManager.Clear();
    }
	public int GetProgress_DataCnt()
	{
		return m_NowProgress;
	}
	
    public float GetProgress()
    {
        float work;
        // Fraction of bundles finished, clamped to 0..1, e.g. 2 of 3 gives about 0.667.
        work = ((float)m_NowProgress) / ((float)m_EndProgress);
        if( work > 1 ){
        	work = 1;
        } else if( work < 0 ){
        	work = 0;
        }
        return work;
    }
}

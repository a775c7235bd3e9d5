/*
 * Keeps one UguiManager, found or created on demand, that instantiates a Canvas and an EventSystem
 * prefab from Resources and can later destroy them. Only the latest pair is held, so a second load
 * leaves the first pair beyond DeleteuGUIAsset's reach.
 */
using UnityEngine;

public class UguiManager : MonoBehaviour {

	private static UguiManager instance;

	private GameObject canvas;
	private GameObject system;

	public static UguiManager m_instance{
		get{ 
			if(instance == null){
				instance = FindObjectOfType(typeof(UguiManager)) as UguiManager;
				if (instance == null) {
					GameObject obj = new GameObject {name = "UguiManager"};
					instance = obj.AddComponent<UguiManager>();
				}
			}
			return instance;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void LoaduGUIAsset(){
		// Resources.Load returns null for a missing path and Instantiate then throws, so both
		// prefabs must sit under RMC in a Resources folder.
		canvas = Instantiate( Resources.Load("RMC/Canvas")) as GameObject;
		system = Instantiate( Resources.Load("RMC/EventSystem")) as GameObject;

		// Renaming drops the "(Clone)" suffix Unity adds to instantiated objects.
		canvas.name = "Canvas";
		system.name = "EventSystem";
	}

	public void DeleteuGUIAsset(){
		Debug.Log("<color=red>call DeleteuGUIAsset</color>");
		Debug.Log("<color=red>DeleteuGUIAsset</color>");
		// Unity reports a destroyed object as null, so a call after destruction has completed
		// skips both Destroy calls.
		if ( canvas != null) {
			Debug.Log("<color=red> canvas != null </color>");
			Destroy( canvas);
		}
		if (system != null) {
			Destroy (system);
		}
	}


	/// <summary>
	/// Unity passes the build index of the loaded scene; indexes 1 to 8 share one branch, and 9 to
	/// 14 have one each.
	/// </summary>
	void OnLevelWasLoaded(int level) {
		switch (level) {
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			break;
			
			case 9:
			break;
			//リザルト
			case 10:
				break;
			//スコア
			case 11:
				break;
				//ランキング
			case 12:
				break;
			//ポーズ
			case 13:
				break;
				//ローディング
			case 14:
				break;
		}
	}
}

using UnityEngine;

public class UguiButton : MonoBehaviour {

	private NativeInterfaceUtil native;

	// Use this for initialization
	void Start () {
	
	}
	
	public void OpenElreLinApp(){
		// Looked up on first click and cached afterward; a missing object throws.
		if (native == null) {
			GameObject obj = GameObject.Find ("NativeInterfaceUtil");
			native = obj.GetComponent<NativeInterfaceUtil>();
		}
		native.OpenElreLinApp();
	}

	// Update is called once per frame
	void Update () {
	
	}
}

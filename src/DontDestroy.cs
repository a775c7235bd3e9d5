using UnityEngine;

/// <summary>
/// Keeps this object alive across scene loads.
/// </summary>
public class DontDestroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Runs in Start, so the object is still destroyed if a scene unloads before its first
		// frame.
		GameObject.DontDestroyOnLoad (this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	}
}

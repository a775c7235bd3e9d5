using UnityEngine;

/// <summary>
/// 価格表示の非表示
/// Lives on the GameObject "PriceDeactivator" (created on first use). While showContinue is true (the
/// continue dialog is up, ngui_continue OnEnable/OnDisable) its children, the price displays, are
/// hidden; PlayStartSequence keeps this script running while it pauses the others.
/// </summary>
public class PriceDeactivator : MonoBehaviour {
	static PriceDeactivator m_Instance;

	public bool showContinue;

	public static PriceDeactivator Instance {
		get {
			if( m_Instance == null ) {
				GameObject obj = GameObject.Find( "PriceDeactivator" );
				if( obj == null ) {
					obj = new GameObject( "PriceDeactivator" );
				}
				m_Instance = obj.GetComponent<PriceDeactivator>();
				if( m_Instance == null ) {
					m_Instance = obj.AddComponent<PriceDeactivator>();
				}
			}
			return m_Instance;
		}
	}

	void Update() {
		for( int i = 0; i < transform.childCount; i++ ) {
			transform.GetChild( i ).gameObject.SetActive( !showContinue );
		}
	}
}

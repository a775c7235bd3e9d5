using UnityEngine;

/// <summary>
/// iOS ストア
/// The iOS side of the store. Stg2StoreMan runs the Android billing sequence on every platform, so
/// this keeps no purchase of its own; ngui_continue calls Init after a successful continue purchase
/// to start the iOS store afresh.
/// </summary>
public class IosStore : MonoSingleton<IosStore> {
	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init() {
		Debug.Log( "IosStore Init" );
	}
}

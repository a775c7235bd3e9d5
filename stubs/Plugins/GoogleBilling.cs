// Stand-in for the Google Play in-app billing plug-in (Prime31's Android billing plug-in: GoogleIAB,
// GoogleIABManager, GooglePurchase, GoogleSkuInfo), in the global namespace as src/Stg2StoreMan.cs uses
// it. Only what src/IABManager.cs calls. There is no store behind it: it answers unpaid. Billing is
// supported, the inventory holds no purchase, a purchase ends in failure, a consume of an unowned
// product fails. Only a test's own call (markOwnedForTest) puts an owned purchase in the inventory.
// Like the plug-in, results come back as GoogleIABManager's static events on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An owned purchase of the inventory.
/// </summary>
public class GooglePurchase {
	public string productId;

	public GooglePurchase( string productId ) {
		this.productId = productId;
	}

	public override string ToString() {
		return "<GooglePurchase> productId: " + productId;
	}
}

/// <summary>
/// A product's store details (the stand-in knows none).
/// </summary>
public class GoogleSkuInfo {
}

/// <summary>
/// Calls into the billing service. Each call answers through GoogleIABManager's events on a later frame.
/// </summary>
public static class GoogleIAB {
	// Products marked owned by a test; nothing else adds to it.
	static List<string> m_Owned = new List<string>();

	public static void enableLogging( bool shouldEnable ) {
		Debug.Log( "GoogleIAB.enableLogging: " + shouldEnable );
	}

	public static void init( string publicKey ) {
		Debug.Log( "GoogleIAB.init" );
		GoogleIABManager.Post( () => GoogleIABManager.RaiseBillingSupported() );
	}

	/// <summary>
	/// Answers with every owned purchase (the skus only ask for product details, which it has none of).
	/// </summary>
	public static void queryInventory( string[] skus ) {
		Debug.Log( "GoogleIAB.queryInventory" );
		List<GooglePurchase> purchases = new List<GooglePurchase>();
		foreach( string sku in m_Owned ) {
			purchases.Add( new GooglePurchase( sku ) );
		}
		List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
		GoogleIABManager.Post( () => GoogleIABManager.RaiseQueryInventorySucceeded( purchases, skuInfos ) );
	}

	/// <summary>
	/// No payment can be made: the purchase fails (an owned product fails as already owned).
	/// </summary>
	public static void purchaseProduct( string sku ) {
		Debug.Log( "GoogleIAB.purchaseProduct: " + sku );
		string error = m_Owned.Contains( sku ) ? "Item already owned" : "User canceled";
		GoogleIABManager.Post( () => GoogleIABManager.RaisePurchaseFailed( error ) );
	}

	/// <summary>
	/// Consumes an owned product, which then is no longer owned.
	/// </summary>
	public static void consumeProduct( string sku ) {
		Debug.Log( "GoogleIAB.consumeProduct: " + sku );
		if( m_Owned.Remove( sku ) ) {
			GooglePurchase purchase = new GooglePurchase( sku );
			GoogleIABManager.Post( () => GoogleIABManager.RaiseConsumePurchaseSucceeded( purchase ) );
		} else {
			GoogleIABManager.Post( () => GoogleIABManager.RaiseConsumePurchaseFailed( "Item not owned" ) );
		}
	}

	/// <summary>
	/// Test hook: marks a product owned, as if it had been bought earlier.
	/// </summary>
	public static void markOwnedForTest( string sku ) {
		if( !m_Owned.Contains( sku ) ) {
			m_Owned.Add( sku );
		}
	}

	/// <summary>
	/// Test hook: forgets every product marked owned.
	/// </summary>
	public static void clearOwnedForTest() {
		m_Owned.Clear();
	}
}

/// <summary>
/// Receives the billing service's answers and raises them as static events, one per frame, from the
/// GameObject "GoogleIABManager" (created on the first call, kept across scenes).
/// </summary>
public class GoogleIABManager : MonoBehaviour {
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager m_Instance;
	Queue<Action> m_Pending = new Queue<Action>();

	internal static void Post( Action answer ) {
		if( m_Instance == null ) {
			GameObject go = new GameObject( "GoogleIABManager" );
			DontDestroyOnLoad( go );
			m_Instance = go.AddComponent<GoogleIABManager>();
		}
		m_Instance.m_Pending.Enqueue( answer );
	}

	void Update() {
		if( m_Pending.Count != 0 ) {
			m_Pending.Dequeue()();
		}
	}

	internal static void RaiseBillingSupported() {
		if( billingSupportedEvent != null ) billingSupportedEvent();
	}

	internal static void RaiseQueryInventorySucceeded( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus ) {
		if( queryInventorySucceededEvent != null ) queryInventorySucceededEvent( purchases, skus );
	}

	internal static void RaisePurchaseFailed( string error ) {
		if( purchaseFailedEvent != null ) purchaseFailedEvent( error );
	}

	internal static void RaiseConsumePurchaseSucceeded( GooglePurchase purchase ) {
		if( consumePurchaseSucceededEvent != null ) consumePurchaseSucceededEvent( purchase );
	}

	internal static void RaiseConsumePurchaseFailed( string error ) {
		if( consumePurchaseFailedEvent != null ) consumePurchaseFailedEvent( error );
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Google Play 課金 (IAB) の窓口
/// One request at a time: each Request* hands the call to the billing plug-in, and the plug-in's
/// answer arrives through GoogleIABManager's events on a later frame, where it is reported through
/// FuncSuccess or FuncFail. Callers assign both right after the request.
/// </summary>
public class IABManager : MonoSingleton<IABManager> {
	/// <summary>
	/// 要求の種類
	/// </summary>
	enum eRequest
	{
		NONE = 0,
		INIT,								// 初期化
		QUERY,								// 問い合わせ
		PURCHASE,							// 購入
		PURCHASE_CONSUME,					// 購入後に消費
		CONSUME,							// 消費
	}

	public Action FuncSuccess;
	public Action FuncFail;

	bool m_IsInitIAB;
	eRequest m_Request = eRequest.NONE;
	List<GooglePurchase> m_PurchaseList = new List<GooglePurchase>();
	List<GoogleSkuInfo> m_SkuInfoList = new List<GoogleSkuInfo>();

	/// <summary>
	/// The plug-in's events are listened to while enabled; Stg2StoreMan enables this before each request.
	/// </summary>
	void OnEnable() {
		GoogleIABManager.billingSupportedEvent += BillingSupported;
		GoogleIABManager.billingNotSupportedEvent += BillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent += PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailed;
	}

	void OnDisable() {
		GoogleIABManager.billingSupportedEvent -= BillingSupported;
		GoogleIABManager.billingNotSupportedEvent -= BillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent -= QueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent -= ConsumePurchaseSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent -= ConsumePurchaseFailed;
	}

	/// <summary>
	/// 初期化済みか
	/// </summary>
	public bool IsInitIAB() {
		return m_IsInitIAB;
	}

	/// <summary>
	/// 詳細ログの切り替え
	/// </summary>
	public void SetHiDetailLog(bool flg) {
		GoogleIAB.enableLogging( flg );
	}

	/// <summary>
	/// 初期化要求
	/// </summary>
	public void RequestInitIAB(string key) {
		m_Request = eRequest.INIT;
		GoogleIAB.init( key );
	}

	/// <summary>
	/// 所持商品の問い合わせ要求 (false = could not start: billing is not initialised)
	/// </summary>
	public bool RequestQueryInventory(string[] skus) {
		if( !m_IsInitIAB ) {
			return false;
		}
		m_Request = eRequest.QUERY;
		GoogleIAB.queryInventory( skus );
		return true;
	}

	/// <summary>
	/// The lists of the last inventory query, as copies the caller may change.
	/// </summary>
	public void GetQueryInventory(ref List<GooglePurchase> purchase_list, ref List<GoogleSkuInfo> sku_list) {
		purchase_list = new List<GooglePurchase>( m_PurchaseList );
		sku_list = new List<GoogleSkuInfo>( m_SkuInfoList );
	}

	/// <summary>
	/// 購入済みの商品か (per the last inventory query)
	/// </summary>
	public bool IsPurchasedProduct(string sku) {
		return m_PurchaseList.Exists( p => p.productId == sku );
	}

	/// <summary>
	/// 購入要求 (消費しない商品)
	/// </summary>
	public void RequestPurchase(string sku) {
		m_Request = eRequest.PURCHASE;
		GoogleIAB.purchaseProduct( sku );
	}

	/// <summary>
	/// 購入要求 (消費商品): a successful purchase is consumed before success is reported.
	/// </summary>
	public void RequestPurchaseConsume(string sku) {
		m_Request = eRequest.PURCHASE_CONSUME;
		GoogleIAB.purchaseProduct( sku );
	}

	/// <summary>
	/// 消費要求
	/// </summary>
	public void RequestConsume(string sku) {
		m_Request = eRequest.CONSUME;
		GoogleIAB.consumeProduct( sku );
	}

	/// <summary>
	/// 要求の終了を報告する
	/// </summary>
	void Report(bool success) {
		m_Request = eRequest.NONE;
		Action func = success ? FuncSuccess : FuncFail;
		if( func != null ) {
			func();
		}
	}

	void BillingSupported() {
		Debug.Log( "IABManager billingSupportedEvent" );
		m_IsInitIAB = true;
		Report( true );
	}

	void BillingNotSupported(string error) {
		Debug.Log( "IABManager billingNotSupportedEvent: " + error );
		m_IsInitIAB = false;
		Report( false );
	}

	void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
		Debug.Log( "IABManager queryInventorySucceededEvent: " + purchases.Count + " purchases" );
		m_PurchaseList = purchases;
		m_SkuInfoList = skus;
		Report( true );
	}

	void QueryInventoryFailed(string error) {
		Debug.Log( "IABManager queryInventoryFailedEvent: " + error );
		Report( false );
	}

	void PurchaseSucceeded(GooglePurchase purchase) {
		Debug.Log( "IABManager purchaseSucceededEvent: " + purchase.productId );
		if( m_Request == eRequest.PURCHASE_CONSUME ) {
			m_Request = eRequest.CONSUME;
			GoogleIAB.consumeProduct( purchase.productId );
		} else {
			m_PurchaseList.Add( purchase );
			Report( true );
		}
	}

	void PurchaseFailed(string error) {
		Debug.Log( "IABManager purchaseFailedEvent: " + error );
		Report( false );
	}

	void ConsumePurchaseSucceeded(GooglePurchase purchase) {
		Debug.Log( "IABManager consumePurchaseSucceededEvent: " + purchase.productId );
		m_PurchaseList.RemoveAll( p => p.productId == purchase.productId );
		Report( true );
	}

	void ConsumePurchaseFailed(string error) {
		Debug.Log( "IABManager consumePurchaseFailedEvent: " + error );
		Report( false );
	}
}

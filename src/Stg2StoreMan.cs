/*
 * Drives Google Play in-app billing through IABManager as a per-frame state machine kept in
 * m_StoreSeq. Purchase, Restore and GetQuery only record the request and reset m_StoreSeq to INIT.
 * The request is the target step in m_SelectStoreSeq plus the SKUs. Update then walks INIT, QUERY,
 * the chosen step and finally SUCCESS or FAIL, and both of those drop back to STANDBY. Each
 * asynchronous IABManager request is paired with FuncSuccess/FuncFail lambdas that move m_StoreSeq
 * out of WAIT. Callers poll IsWait until it is false and then read IsResult.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stg2StoreMan : MonoSingleton<Stg2StoreMan> {
	/// <summary>
	/// IABManager コールバックメソッド
	/// </summary>
	public delegate void ItemReflect(int product_id);

	/// <summary>
	/// 店舗状態
	/// </summary>
	public enum eStoreSequence
	{
		STANDBY = 0,
		INIT,								// 初期化
		QUERY,								// 問い合わせ
		PURCHASE_CONSUME,					// 購入(消費)
		PURCHASE_NON_CONSUME,				// 購入(非消費)
		SUCCESS,							// 成功
		FAIL,								// 失敗
		WAIT,								// 待機

		RESTORE,							// 復元
		RESTORE_REFLECT,					// 復元反映
		MAX,
	}

	/// <summary>
	/// SKU of the single product being bought; read by both purchase steps.
	/// </summary>
	string m_Sku;
	string[] m_SkuList;						// 商品リスト
	bool m_IsResult;
	int m_ProductIndex;
	/// <summary>
	/// Current step, advanced by AndroidUpdate each frame and by IABManager callbacks while parked
	/// in WAIT.
	/// </summary>
	eStoreSequence m_StoreSeq = eStoreSequence.STANDBY;
	/// <summary>
	/// Step that QUERY hands over to once inventory arrives; QUERY itself means the caller wanted
	/// only the inventory, so it maps to SUCCESS.
	/// </summary>
	eStoreSequence m_SelectStoreSeq = eStoreSequence.STANDBY;
	/// <summary>
	/// Filled by GetQueryInventory on query success; RESTORE_REFLECT works through it from the
	/// front.
	/// </summary>
	List<GooglePurchase> m_PurchaseList;
	/// <summary>
	/// Product IDs restored so far; cleared by Restore and read by GetRestoreList.
	/// </summary>
	List<string> m_RestoreList;
	List<GoogleSkuInfo> m_SkuInfoList;

	/// <summary>
	/// 起動
	/// </summary>
	void Awake() {
		// Created here so Restore and GetRestoreList never see null; DontDestroyOnLoad keeps the
		// object and any in-flight state across scene loads.
		m_RestoreList = new List<string>();
		DontDestroyOnLoad( gameObject );
	}

	/// <summary>
	/// 設定された状態に応じて、実行を呼んでいるだけ
	/// </summary>
	void Update() {
		AndroidUpdate();
	}

	public bool IsStandBy() {
		return m_StoreSeq == eStoreSequence.STANDBY;
	}

	public bool IsWait() {
		// True in every step except STANDBY, including the single frame spent in SUCCESS or FAIL
		// before returning to STANDBY.
		return (m_StoreSeq == eStoreSequence.STANDBY) == false;
	}

	/// <summary>
	/// 購入
	/// </summary>
	public void Purchase( string sku, bool consume) {
		Debug.Log( "Purchase: " + sku );

		// Re-enables the component so Update, and with it the state machine, runs again.
		enabled = true;
		if(consume) {
			PurchaseConsume( sku );
		} else {
			PurchaseNonConsume( sku );
		}
	}

	/// <summary>
	/// 購入
	/// </summary>
	public void Purchase(int product_index) {
		Debug.Log( "Purchase product_index: " + product_index );
		m_ProductIndex = product_index;
		// Takes the SKU and consume flag from StoreData.ItemData; an index outside its 10 entries
		// throws IndexOutOfRangeException.
		Purchase( StoreData.ItemData[product_index].product_id, StoreData.ItemData[product_index].consume );
	}

	/// <summary>
	/// 購入結果
	/// </summary>
	public bool IsResult() {
		return m_IsResult;
	}

	/// <summary>
	/// 復元処理の実行
	/// </summary>
	public void Restore() {
		// Restore runs INIT and QUERY first; the query success callback then jumps to RESTORE,
		// which reflects the owned purchases.
		m_StoreSeq = eStoreSequence.INIT;
		m_SelectStoreSeq = eStoreSequence.RESTORE;
		enabled = true;
		// Clearing here means GetRestoreList returns only products from this restore run.
		m_RestoreList.Clear();
	}

	/// <summary>
	/// 復元リストの取得
	/// </summary>
	public string[] GetRestoreList() {
		return m_RestoreList.ToArray();
	}

	/// <summary>
	/// 商品の情報を取得する
	/// </summary>
	public void GetQuery(string[] sku, ref List<GoogleSkuInfo> sku_list, ref List<GooglePurchase> purchase_list) {
		enabled = true;

		m_SkuList = sku;
		m_StoreSeq = eStoreSequence.INIT;
		m_SelectStoreSeq = eStoreSequence.QUERY;
		// The ref arguments get the references these fields hold at call time; the query itself
		// runs later in Update.
		sku_list = m_SkuInfoList;
		purchase_list = m_PurchaseList;
	}

	/// <summary>
	/// 消耗する商品の購入
	/// </summary>
	void PurchaseConsume(string sku) {
		m_Sku = sku;
		// The inventory query before the purchase step asks only for this one SKU.
		m_SkuList = new string[] { sku };
		m_StoreSeq = eStoreSequence.INIT;
		m_SelectStoreSeq = eStoreSequence.PURCHASE_CONSUME;
	}

	/// <summary>
	/// 消耗しない商品の購入
	/// </summary>
	void PurchaseNonConsume(string sku) {
		m_Sku = sku;
		m_SkuList = new string[] { sku };
		m_StoreSeq = eStoreSequence.INIT;
		m_SelectStoreSeq = eStoreSequence.PURCHASE_NON_CONSUME;
	}

	/// <summary>
	/// Android 更新処理
	/// </summary>
	void AndroidUpdate() {
		switch(m_StoreSeq) {
			// 待機
		case eStoreSequence.STANDBY: {
			}
			break;

			// 初期化
		case eStoreSequence.INIT: {
				// Runs on every INIT; m_IsResult is cleared so a true left over from an earlier
				// run cannot be read while this one is pending.
				IABManager.instance.enabled = true;
				m_IsResult = false;
				// If already initialized, go straight to the query. Otherwise request init with
				// the license key and wait for the callback to choose QUERY or FAIL.
				if(IABManager.instance.IsInitIAB()) {
					m_StoreSeq = eStoreSequence.QUERY;
					Debug.Log("*** eStoreSequence.QUERY *****");
				} else {
					IABManager.instance.SetHiDetailLog( true );
					IABManager.instance.RequestInitIAB(StoreData.LICENSE_KEY);
					IABManager.instance.FuncSuccess = () =>
					{
						m_StoreSeq = eStoreSequence.QUERY;
					};
					IABManager.instance.FuncFail = () =>
					{
						m_StoreSeq = eStoreSequence.FAIL;
					};
					m_StoreSeq = eStoreSequence.WAIT;
				}
			}
			break;

			// 問い合わせ
		case eStoreSequence.QUERY: {
				if( m_SkuList != null ) {
					for( int i = 0; i < m_SkuList.Length; ++i ) {
						Debug.Log( "sku_list: " + m_SkuList[i] );
					}
				} else {
					Debug.Log( "sku_list:null" );
				}

				// A false return means the query was not issued, so the flow goes to FAIL at once
				// without waiting.
				if( !IABManager.instance.RequestQueryInventory(m_SkuList) ) {
					m_StoreSeq = eStoreSequence.FAIL;
					Debug.Log( "IABManager.instance.RequestQueryInventory(m_SkuList)" );
				} else {
					IABManager.instance.FuncSuccess = () =>
					{
						// Replaces the purchase and SKU lists through ref before any follow-up
						// step reads them.
						IABManager.instance.GetQueryInventory( ref m_PurchaseList, ref m_SkuInfoList);

						//[緊急]インターネットの繋がっていない状態から復帰した際の購入処理について
						//クエリの後で行うべき処理が行われていないので、修正する
						//購入、consumeの前にクエリが要求されていた場合、クエリが成功した後で行う処理を実行
						if(m_SelectStoreSeq == eStoreSequence.QUERY) {
							m_StoreSeq = eStoreSequence.SUCCESS;
						} else {
							m_StoreSeq = m_SelectStoreSeq;
						}
					};
					IABManager.instance.FuncFail = () =>
					{
						m_StoreSeq = eStoreSequence.FAIL;
					};
					m_StoreSeq = eStoreSequence.WAIT;
					// Leaves the switch here; the trailing break after the if/else is reached only
					// on the failure branch.
					break;
				}
			}
			break;

		case eStoreSequence.RESTORE:
			{
				// One frame later RESTORE_REFLECT starts working through m_PurchaseList.
				m_StoreSeq = eStoreSequence.RESTORE_REFLECT;
			}
			break;

		case eStoreSequence.RESTORE_REFLECT:	//	問い合わせで取得した復元リストを反映する
			{
				//	リストに残りがあるうち処理を続ける
				if( m_PurchaseList.Count != 0 ){
					//	消耗品があれば消化する
					bool consume_item = false;
					// Finds the consume flag for the first remaining purchase; a product ID
					// missing from ItemData counts as non-consumable.
					foreach(StoreItem item in StoreData.ItemData ){
						if( item.product_id == m_PurchaseList[0].productId ){
							consume_item = item.consume;
							break;
						}
					}
					if( consume_item ){
						// Consumable items wait for the consume to finish. The success lambda
						// records the ID, removes it and returns to RESTORE_REFLECT for the next
						// item. A failure ends the whole restore in FAIL.
						IABManager.instance.RequestConsume(m_PurchaseList[0].productId);
						IABManager.instance.FuncSuccess = () =>
						{
							m_RestoreList.Add( m_PurchaseList[0].productId );
							m_PurchaseList.RemoveAt(0);

							m_StoreSeq = eStoreSequence.RESTORE_REFLECT;
						};
						IABManager.instance.FuncFail = () =>
						{
							m_StoreSeq = eStoreSequence.FAIL;
						};


						m_StoreSeq = eStoreSequence.WAIT;
					} else {
						// Non-consumables are recorded with no store call and the step stays
						// RESTORE_REFLECT, so each frame handles one item. For example, three
						// non-consumables finish in three frames, then the empty list gives
						// SUCCESS.
						m_RestoreList.Add( m_PurchaseList[0].productId );
						m_PurchaseList.RemoveAt(0);
					}

				} else {

					m_StoreSeq = eStoreSequence.SUCCESS;
				}

			}
			break;

			// 購入 消費しない商品
		case eStoreSequence.PURCHASE_NON_CONSUME: {
				Debug.Log( "eStoreSequence.PURCHASE_NON_CONSUME" );
				// A product already owned counts as success without another purchase request.
				if(IABManager.instance.IsPurchasedProduct(m_Sku)) {
					Debug.Log( "IABManager.instance.IsPurchasedProduct(m_Sku)" );
					//あったら購入しない
					m_StoreSeq = eStoreSequence.SUCCESS;
				} else {
					IABManager.instance.RequestPurchase(m_Sku);
					Debug.Log( "ABManager.instance.RequestPurchase(m_Sku)" );
					IABManager.instance.FuncSuccess = () =>
					{
						m_StoreSeq = eStoreSequence.SUCCESS;
						Debug.Log( "IABManager.instance.FuncSuccess = () =>" );
					};
					IABManager.instance.FuncFail = () =>
					{
						m_StoreSeq = eStoreSequence.FAIL;
						Debug.Log( "IIABManager.instance.FuncFail = () =>" );
					};
					m_StoreSeq = eStoreSequence.WAIT;
				}
			}
			break;

			// 購入 消費商品
		case eStoreSequence.PURCHASE_CONSUME: {
				Debug.Log( "eStoreSequence.PURCHASE_CONSUME" );
				//購入済みのリストに入ってた場合はconsumeの発行だけでいい。
				if(IABManager.instance.IsPurchasedProduct(m_Sku)) {
					Debug.Log( "true: IABManager.instance.IsPurchasedProduct(m_Sku)" );
					IABManager.instance.RequestConsume(m_Sku);
					IABManager.instance.FuncSuccess = () =>
					{
						m_StoreSeq = eStoreSequence.SUCCESS;
					};
					IABManager.instance.FuncFail = () =>
					{
						m_StoreSeq = eStoreSequence.FAIL;
					};
					m_StoreSeq = eStoreSequence.WAIT;

				} else {
					Debug.Log( "false: IABManager.instance.IsPurchasedProduct(m_Sku)" );
					// Not owned: buy and consume in one request. In both branches the callbacks
					// decide SUCCESS or FAIL.
					IABManager.instance.RequestPurchaseConsume(m_Sku);
					IABManager.instance.FuncSuccess = () =>
					{
						m_StoreSeq = eStoreSequence.SUCCESS;
					};
					IABManager.instance.FuncFail = () =>
					{
						m_StoreSeq = eStoreSequence.FAIL;
					};
					m_StoreSeq = eStoreSequence.WAIT;
				}
			}
			break;

			// 成功
		case eStoreSequence.SUCCESS:{
				Debug.Log( "eStoreSequence.SUCCESS" );
				// SUCCESS and FAIL each last one frame: they set the result and return to STANDBY,
				// which is when IsWait turns false.
				m_IsResult = true;
				m_StoreSeq = eStoreSequence.STANDBY;
				Debug.Log( "eStoreSequence.STANDBY" );
				break;
			}
			
			// 失敗
		case eStoreSequence.FAIL:{
				Debug.Log( "eStoreSequence.FAIL" );
				m_IsResult = false;
				m_StoreSeq = eStoreSequence.STANDBY;
				Debug.Log( "eStoreSequence.STANDBY" );				
				break;
			}

			// 待機
		case eStoreSequence.WAIT: {
			}
			// WAIT does nothing itself; only the lambdas installed with each request leave this
			// step.
			break;
		}

		return;
	}
}

using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Billing callback sink; every handler only logs and changes no purchase state.
/// </summary>
public class RakutenDemoManager : MonoBehaviour , AppMarketHelperCallback  {
		List<string> itemIdList;
		AppMarketHelper AppMarketHelper;
		private  string  base64PubKey = "YOUR_BASE64_PUBLIC_KEY";
	
		// Use this for initialization

		void Awake () {
		}

		/// <summary>
		/// A fresh GUID on every read, so read it once per purchase and keep that value.
		/// </summary>
		string Payload {
				get {
						/* to prevent replay attacks, use unique payload (different for each purchase).
			* This app doesn't have any server backend; in production
			* you should generate this randomly and store it locally so you
			* can verify it when you get the purchase result back. */
						return System.Guid.NewGuid().ToString();
				}
		}

		// Use this for initialization
		void Start () {
		itemIdList = new List<string>();
		// Product IDs must match the ones registered for the store exactly.
		itemIdList.Add( "energy_max" ); // energy
		itemIdList.Add( "shild_up2" );       //shield
		itemIdList.Add( "blade_up2" );  //blade
		itemIdList.Add( "ad_off" ); // add off
		itemIdList.Add( "infinite_continue" );     //infinite continue
		itemIdList.Add( "lv1_sw_gacha" ); // resue lv 1
		itemIdList.Add( "lv2_sw_gacha" ); // resue lv 2
		itemIdList.Add( "lv3_sw_gacha" ); // resue lv 3
		itemIdList.Add( "lv4_sw_gacha" ); // resue lv 4
		itemIdList.Add ("continue");

		}

		// Update is called once per frame
		void Update () {
		}
	
		#region AppMarketHelperCallback
		public void OnInitBIllingFinished(IabResult result) {
			Debug.Log("[RAKUTEN] OnInitBIllingFinished:" + result);
			
		}

		public void OnInitLicenseFinished() {
			Debug.Log("[RAKUTEN] OnInitLicenseFinished");
			
		}		

		public void OnLicenseCheckFinished(bool isSucceed, bool isLicensed) {
			Debug.Log("[RAKUTEN] OnLicenseCheckFinished:" + isSucceed + " LIC:" + isLicensed);
			
		}

		public void OnAppMarketError(String action, String message){
 			Debug.Log("[RAKUTEN] OnIabError " + action + ", " + message);
			
 		}
		#endregion

		#region OnIabSetupFinished
		public void OnAppMarketSetupFinished(){
 			Debug.Log("[RAKUTEN] OnIabSetupFinished ");
 		}
		#endregion
	
		#region OnIabSetupFinished
		public void OnIabSetupFinished(IabResult result){
 			Debug.Log("OnIabSetupFinished " + result);
 		}
		#endregion

		#region OnIabQueryInventoryFinished
		public void OnIabQueryInventoryFinished(IabResult result, IabInventory inventory){
 			Debug.Log("OnIabQueryInventoryFinished " + result + ", " + inventory);
 		}
		#endregion

		#region OnIabQuerySkuDetailsFinished
		public void OnIabQuerySkuDetailsFinished(IabResult result, Dictionary<string, IabSkuDetails> skuDetailsDictionary){
 			Debug.Log("OnIabQuerySkuDetailsFinished " + result);

			// Logs each product's details one per line.
			foreach( string key in skuDetailsDictionary.Keys )
	 			Debug.Log( key + " : " + skuDetailsDictionary[key] );
 		}
		#endregion

		
		#region OnIabPurchaseFinished
		public void OnIabPurchaseFinished(IabResult result, IabPurchase purchase)	{
 			Debug.Log("OnIabPurchaseFinished " + result + ", " + purchase);
 		}
		#endregion

		#region OnIabSubscriptionPurchaseFinished
		public void OnIabSubscriptionPurchaseFinished(IabResult result, IabPurchase purchase)	{
 			Debug.Log("OnIabSubscriptionPurchaseFinished " + result + ", " + purchase);
 		}
		#endregion

		#region OnIabConsumeFinished
		public void OnIabConsumeFinished(IabResult result, IabPurchase purchase){
 			Debug.Log("OnIabConsumeFinished " + result + ", " + purchase);
 		}
		#endregion

 		public void OnIabError(String action, String message){
 			Debug.Log("OnIabError " + action + ", " + message);
 		}
}

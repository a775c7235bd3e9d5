/*
 * Holds the fixed product catalog. ItemData is built once in the static constructor and gives each
 * product's store ID, price and consume flag. Stg2StoreMan reads it to choose a purchase mode and
 * to decide which restored purchases to consume. A second list of iOS IDs can be searched to map a
 * catalog index to a position in that list.
 */
using UnityEngine;

/// <summary>
/// 店舗データ
/// </summary>
public class StoreData {
	public const string LICENSE_KEY = @"YOUR_GOOGLE_PLAY_LICENSE_KEY";

	/// <summary>
	/// Ten entries; the private setter means only the static constructor fills it.
	/// </summary>
	public static StoreItem[] ItemData { get; private set; }
	//販売中のEnum
	public enum eProduct
	{
		ADVERTISE_OFF = 0,
		BLADE_POWER_UP,
		ENDLESS_CONTINUE,
		SHILED_UP,
		LIFE_MAX,
		GACHA_1,
		GACHA_2,
		GACHA_3,
		GACHA_4,
		CONTINUE,

		MAX,
	}

	//android or iOSで販売している商品数
	//androidで販売しているものをiOSに流用用
	static string[] ios_store_list = new string[]{
		"AD_OFF2", 
		"BLADE_UP2",
		"CONTINUE",
		"ENERGY_MAX",
		"INFINITE_CONTINUE",
		"LV1_SW_GACHA",
		"LV2_SW_GACHA",
		"LV3_SW_GACHA",
		"LV4_SW_GACHA",
		"SHILD_UP2"
	};

	static StoreData()
	{
		ItemData = new StoreItem[]{
			new StoreItem("energy_max", 					120, true ),
			new StoreItem("shild_up2", 					120, true ),
			new StoreItem("blade_up2", 					120, true ),
			new StoreItem("ad_off", 							600, false ),
			new StoreItem("infinite_continue", 	3600, false ),
			new StoreItem("lv1_sw_gacha", 				120, true ),
			new StoreItem("lv2_sw_gacha", 				240, true ),
			new StoreItem("lv3_sw_gacha", 				360, true ),
			new StoreItem("lv4_sw_gacha", 				480, true ),
			new StoreItem("continue", 						120, true ),
		};	
	}

	/// <summary>
	/// android用のインデックスに変換
	/// </summary>
	public static int ProductIdToIndex_IOS_STORE(int index)
	{
		string id  = ItemData[index].product_id;
		int store_index = -1;
		// Scans eProduct.MAX (10) entries, the same as the ios_store_list length. It returns the
		// first position whose string exactly equals the product ID, or -1 if none does.
		for(int i=0; i<(int)eProduct.MAX;i++) {
			if(ios_store_list[i] == id){
				store_index = i;
				break;
			}				
		}
		return store_index;
	}
}

/// <summary>
/// 商品データ
/// </summary>
public class StoreItem {

	/// <summary>
	/// Set only in the constructor, so items cannot change once built.
	/// </summary>
	public int price { get; private set; }
	public bool consume { get; private set; }
	public string product_id { get; private set; }

	/// <summary>
	/// 引数付きコンストラクタ
	/// </summary>
	public StoreItem(string product_id, int price, bool consume ) {
		this.product_id  = product_id;
		this.price = price;
		this.consume = consume;
	}
}

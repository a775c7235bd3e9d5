using UnityEngine;
using Xunit;

/// <summary>
/// The store through Stg2StoreMan as the shop drives it: Purchase or Restore, then poll IsWait and
/// read IsResult. The billing stand-in answers unpaid unless a test marks a product owned.
/// </summary>
public class StoreTests
{
	const int AD_OFF = 3;			// StoreData.ItemData index of "ad_off" (not consumed)
	const int ENERGY_MAX = 0;		// StoreData.ItemData index of "energy_max" (consumed)
	const int LV3_GACHA = 7;		// StoreData.ItemData index of "lv3_sw_gacha" (consumed), gacha level 2

	public StoreTests()
	{
		PlayerDataTests.NewSaveFolder("storetests");
		PlayerLoop.Reset();
		GoogleIAB.clearOwnedForTest();
	}

	// The shop's purchase step: start the purchase, wait for the store to settle, read the result.
	static bool Buy(int index)
	{
		Stg2StoreMan store = MonoSingleton<Stg2StoreMan>.instance;
		store.Purchase(StoreData.ItemData[index].product_id, StoreData.ItemData[index].consume);
		Assert.True(store.IsWait());
		Assert.True(PlayerLoop.RunUntil(() => !store.IsWait(), 5f));
		return store.IsResult();
	}

	// The shop's ad-off step: on success it turns advertising off (ngui_shop BuyItem_Setting case 3).
	static void BuyAdOff()
	{
		if (Buy(AD_OFF))
		{
			AdBannerObserver.setAdvertisingFlg(false);
		}
	}

	// The shop's gacha step (ngui_shop BuyItem_Setting, goods 5 to 8): on success the gacha prefab
	// opens at level index - 5; null when the purchase fails.
	static ngui_gacha BuyGacha(int index)
	{
		if (!Buy(index))
		{
			return null;
		}
		ngui_gacha gacha = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("material/prefab/Interface_Gacha_prefab"))).GetComponent<ngui_gacha>();
		gacha.Set_GachaLevel(index - 5);
		return gacha;
	}

	[Fact]
	public void PurchaseIsNotPurchasedWhenUnpaid()
	{
		Assert.False(Buy(ENERGY_MAX));
	}

	[Fact]
	public void PurchaseSucceedsWhenTestMarkedOwnedAndConsumesIt()
	{
		GoogleIAB.markOwnedForTest("energy_max");

		Assert.True(Buy(ENERGY_MAX));
		Assert.False(Buy(ENERGY_MAX));
	}

	[Fact]
	public void RestoreGrantsNothing()
	{
		Stg2StoreMan store = MonoSingleton<Stg2StoreMan>.instance;
		store.Restore();

		Assert.True(PlayerLoop.RunUntil(() => !store.IsWait(), 5f));
		Assert.True(store.IsResult());
		Assert.Empty(store.GetRestoreList());
	}

	[Fact]
	public void AdOffPurchaseKeepsAdsWhenUnpaid()
	{
		BuyAdOff();

		Assert.False(AdManager.Instance.isHideForever);
	}

	[Fact]
	public void AdOffPurchaseHidesAdsForeverWhenOwned()
	{
		GoogleIAB.markOwnedForTest("ad_off");

		BuyAdOff();

		Assert.True(AdManager.Instance.isHideForever);
	}

	[Fact]
	public void GachaPurchasePutsAWeaponOfItsLevelInTheDropBoxWhenOwnedAndOpensNoGachaWhenUnpaid()
	{
		// The shop scene's NGUI root, the panels the gacha and weapon select build on, the UI camera.
		foreach (string name in new[] { "Interface", "Panel", "Panel_L", "Panel_R" })
		{
			new GameObject(name);
		}
		Camera camera = new GameObject("Camera").AddComponent<Camera>();
		camera.orthographic = true;
		camera.transform.position = new Vector3(0f, 0f, -5f);
		PlayerData data = PlayerData.GetInstance();
		data.Init();

		Assert.Null(BuyGacha(LV3_GACHA));

		// Bought: the draw spins, flashes and shows its weapon, then waits for the equip button.
		GoogleIAB.markOwnedForTest("lv3_sw_gacha");
		ngui_gacha gacha = BuyGacha(LV3_GACHA);
		PlayerLoop.Run(4f);
		Input.mousePosition = camera.WorldToScreenPoint(GameObject.Find("dialog_button_using_spr").transform.position);
		Input.SetMouseButton(0, true);
		PlayerLoop.Step();
		Input.SetMouseButton(0, false);
		Assert.True(PlayerLoop.RunUntil(() => gacha.Check_Exit(), 5f));

		// The shop then opens weapon select with the weapon drawn, alone in the drop box (the shop
		// passes itself, which weapon select calls back only on its exit).
		ngui_weapon_select select = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("material/prefab/Interface_WeaponSelect_prefab"))).GetComponent<ngui_weapon_select>();
		select.SetWeapon(null, gacha.GetWeapon());
		PlayerLoop.Step();
		int weapon = data.weapon_dropbox_Contents_Get(0);
		Assert.Equal(gacha.GetWeapon(), weapon);
		Assert.Equal(2, data.weapon_getLevel(weapon));
		Assert.Equal(-1, data.weapon_dropbox_Contents_Get(1));
		Assert.Equal("weapon_icon" + data.weapon_getType(weapon), GameObject.Find("drop___icon_spr0").GetComponent<UISprite>().spriteName);
	}
}

using System;
using System.IO;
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

	public StoreTests()
	{
		string dir = Path.Combine(Path.GetTempPath(), "storetests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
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

	[Fact]
	public void Purchase_IsNotPurchased_WhenUnpaid()
	{
		Assert.False(Buy(ENERGY_MAX));
	}

	[Fact]
	public void Purchase_Succeeds_WhenTestMarkedOwned_AndConsumesIt()
	{
		GoogleIAB.markOwnedForTest("energy_max");

		Assert.True(Buy(ENERGY_MAX));
		Assert.False(Buy(ENERGY_MAX));
	}

	[Fact]
	public void Restore_GrantsNothing()
	{
		Stg2StoreMan store = MonoSingleton<Stg2StoreMan>.instance;
		store.Restore();

		Assert.True(PlayerLoop.RunUntil(() => !store.IsWait(), 5f));
		Assert.True(store.IsResult());
		Assert.Empty(store.GetRestoreList());
	}

	[Fact]
	public void AdOffPurchase_KeepsAds_WhenUnpaid()
	{
		BuyAdOff();

		Assert.False(AdManager.Instance.isHideForever);
	}

	[Fact]
	public void AdOffPurchase_HidesAdsForever_WhenOwned()
	{
		GoogleIAB.markOwnedForTest("ad_off");

		BuyAdOff();

		Assert.True(AdManager.Instance.isHideForever);
	}
}

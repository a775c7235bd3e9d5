// Stand-in for Rakuten's app-market billing plug-in (AppMarketHelper, its callback interface and the
// Iab* result types), in the global namespace as src/RakutenDemoManager.cs uses it. Only the shapes that
// file needs: nothing in the project starts the helper, so it never calls back, and it grants nothing.
using System.Collections.Generic;

/// <summary>
/// The plug-in's entry object (held by RakutenDemoManager, never called).
/// </summary>
public class AppMarketHelper {
}

/// <summary>
/// The answers the plug-in sends to its listener.
/// </summary>
public interface AppMarketHelperCallback {
	void OnInitBIllingFinished( IabResult result );
	void OnInitLicenseFinished();
	void OnLicenseCheckFinished( bool isSucceed, bool isLicensed );
	void OnAppMarketError( string action, string message );
	void OnAppMarketSetupFinished();
	void OnIabSetupFinished( IabResult result );
	void OnIabQueryInventoryFinished( IabResult result, IabInventory inventory );
	void OnIabQuerySkuDetailsFinished( IabResult result, Dictionary<string, IabSkuDetails> skuDetailsDictionary );
	void OnIabPurchaseFinished( IabResult result, IabPurchase purchase );
	void OnIabSubscriptionPurchaseFinished( IabResult result, IabPurchase purchase );
	void OnIabConsumeFinished( IabResult result, IabPurchase purchase );
	void OnIabError( string action, string message );
}

/// <summary>The outcome of a billing call.</summary>
public class IabResult {
}

/// <summary>A purchase.</summary>
public class IabPurchase {
}

/// <summary>The owned purchases and product details.</summary>
public class IabInventory {
}

/// <summary>A product's details.</summary>
public class IabSkuDetails {
}

// Stand-in for the app store's in-app purchase service (IAPManager): nothing is paid here; a product counts as owned only after a test's own SetOwnedForTest call.
using System.Collections.Generic;

public static class IAPManager
{
	private static HashSet<string> owned = new HashSet<string>();

	public static bool HasIAP(string productId) { return owned.Contains(productId); }

	/// <summary>A purchase request is answered as not paid, unless the product is marked owned.</summary>
	public static bool Purchase(string productId) { return HasIAP(productId); }

	/// <summary>True when there is anything owned to restore.</summary>
	public static bool RestorePurchases() { return owned.Count > 0; }

	/// <summary>For tests only: the products owned from now on (none when called without any).</summary>
	public static void SetOwnedForTest(params string[] productIds) { owned = new HashSet<string>(productIds); }
}

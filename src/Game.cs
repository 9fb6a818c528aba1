using UnityEngine;

public class Game : MonoBehaviour
{
	// Any class can call this to determine if the user has either purchased the in-app-purchase for unlocking everything or for purchasing all things one by one.
	public static bool IsEverythingPurchased() {
		if (IAPManager.HasIAP("UNLOCK_ALL")) {
			return true;
		}
		// Buying the four separate unlocks counts the same as UNLOCK_ALL.
		if (IAPManager.HasIAP("FLOWERS") && IAPManager.HasIAP("HELPERS") && IAPManager.HasIAP("SECTORS") && IAPManager.HasIAP("MAP")) {
			return true;
		}
		return false;
	}

	// Any class can call this to determine if the user has either purchased the in-app-purchase for unlocking everything or for disabling all ads.
	public static bool AreAdsDisabled() {
		if (IAPManager.HasIAP("NO_ADS")) {
			return true;
		}
		// Owning everything also removes ads, even without NO_ADS.
		return Game.IsEverythingPurchased();
	}
}

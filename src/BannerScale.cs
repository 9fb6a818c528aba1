/*
 * Swaps the local scale between the scale at Awake and scaleWithBanner, depending on whether ads
 * are disabled, and checks again after each store purchase.
 */
using UnityEngine;

public class BannerScale : MonoBehaviour
{
	public Vector3 originalScale = Vector3.one;
	public Vector3 scaleWithBanner = Vector3.zero;
	
	private void Awake ()
	{
		// This overwrites the inspector value of originalScale.
		originalScale = gameObject.transform.localScale;
		
		StoreManager.purchaseComplete += PurchaseComplete;
		UpdateScale();
	}
	
	private void OnDestroy ()
	{
		StoreManager.purchaseComplete -= PurchaseComplete;
	}
	
	private void UpdateScale ()
	{
		if (!Game.AreAdsDisabled()) {
			gameObject.transform.localScale = scaleWithBanner;
		} else {
			gameObject.transform.localScale = originalScale;
		}
	}
	
	private void PurchaseComplete ()
	{
		UpdateScale();
	}
}

/*
 * Switches the object between the local position it had at Awake and positionWithBanner, depending
 * on whether ads are disabled, and checks again after each store purchase.
 */
using UnityEngine;

public class BannerPosition : MonoBehaviour
{
	public Vector3 originalPosition;
	public Vector3 positionWithBanner;

	private void Awake ()
	{
		// Awake overwrites any inspector value of originalPosition with the current position.
		originalPosition = gameObject.transform.localPosition;
		
		StoreManager.purchaseComplete += PurchaseComplete;
		UpdatePosition();
	}
	
	private void OnDestroy ()
	{
		StoreManager.purchaseComplete -= PurchaseComplete;
	}
	
	private void UpdatePosition ()
	{
		if (!Game.AreAdsDisabled()) {
			gameObject.transform.localPosition = positionWithBanner;
		} else {
			gameObject.transform.localPosition = originalPosition;
		}
	}
	
	private void PurchaseComplete ()
	{
		UpdatePosition();
	}
}

/*
 * Moves the object down by the banner's height, converted to local units, unless ads are disabled.
 * It recomputes on Awake, two frames after Start, and after each store purchase.
 */
using UnityEngine;
using System.Collections;

public class BannerHeightOffset : MonoBehaviour
{
	private Vector3 originalPosition;
	
	private void Awake ()
	{
		originalPosition = gameObject.transform.localPosition;
		
		StoreManager.purchaseComplete += PurchaseComplete;
		UpdatePosition();
	}
	
	private IEnumerator Start ()
	{
		yield return null;
		yield return null;
		
		UpdatePosition();
	}
	
	private void OnDestroy ()
	{
		StoreManager.purchaseComplete -= PurchaseComplete;
	}
	
	private void UpdatePosition ()
	{
		// The object is reset first so that repeated calls do not add up offsets.
		gameObject.transform.localPosition = originalPosition;
		
		if (Game.AreAdsDisabled())
			return;
		
		Vector3 p = Camera.main.ScreenToWorldPoint(new Vector3(0, BannerHeight.GetHeight(), 0f));
		// The banner's screen height is turned into a world distance above the camera's bottom
		// edge, then divided by the parent's world y scale to give a local offset.
		float offset = Mathf.Abs(-Camera.main.orthographicSize - p.y) * (1 / gameObject.transform.parent.lossyScale.y);
		
		Vector3 pp = originalPosition;
		pp.y -= offset;
		gameObject.transform.localPosition = pp;
	}
	
	private void PurchaseComplete ()
	{
		UpdatePosition();
	}
}

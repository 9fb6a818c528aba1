/*
 * Lets the player drag a flower and reports the region beneath it to NeighborGameController on
 * spawn, on each drag step and on release. The region is found by a raycast along +z.
 */
using UnityEngine;

public class NeighborFlower : MonoBehaviour
{
	public Transform raycastTransform;
	
	private NeighborGameController neighborGameController;
	private Flower flower;
	private Vector2 previousScreenPosition;
	
	private void Awake()
	{
		neighborGameController = (NeighborGameController)FindObjectOfType(typeof(NeighborGameController));
		
		if (neighborGameController != null)
		{
			neighborGameController.FlowerHoveredOverRegion(GetCurrentRegion(), this, true);
		}
	}
	
	private void OnPress(bool press)
	{
		if (press)
		{
			previousScreenPosition = UICamera.currentTouch.pos;
		}
		else
		{
			neighborGameController.FlowerHoveredOverRegion(GetCurrentRegion(), this, false, true);
		}
	}
	
	/// <summary>
	/// Adds the world-space difference between the current and previous touch to the local
	/// position, then stores the current touch for the next step.
	/// </summary>
	private void OnDrag(Vector2 delta)
	{
		if (UICamera.currentTouch == null)
			return;
		
		Vector2 screenPos = UICamera.currentTouch.pos;
		Vector3 worldPos0 = Camera.main.ScreenToWorldPoint(screenPos);
		Vector3 worldPos1 = Camera.main.ScreenToWorldPoint(previousScreenPosition);
		Vector3 total = worldPos0 - worldPos1;

		gameObject.transform.localPosition += total;
		previousScreenPosition = screenPos;
		
		neighborGameController.FlowerHoveredOverRegion(GetCurrentRegion(), this);
	}
	
	public Flower GetFlower()
	{
		return flower;
	}
	
	public void SetFlower(Flower _flower)
	{
		flower = _flower;
	}
	
	private Region GetCurrentRegion()
	{
		RaycastHit hit;
		if (Physics.Raycast(raycastTransform.transform.position, Vector3.forward, out hit, Mathf.Infinity))
		{
			// The Region is looked up on the hit collider's grandparent; a hit without one counts
			// as no region.
			Region region = hit.collider.gameObject.transform.parent.parent.gameObject.GetComponent<Region>();
			if (region != null)
			{
				return region;
			}
		}
		
		return null;
	}
}

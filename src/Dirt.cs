/*
 * Marks an object as pickable until disabled, and reports its area from the assigned box collider.
 */
using UnityEngine;

public class Dirt : MonoBehaviour
{
	public BoxCollider boundsCollider;

	private bool canBePickedUp = true;

	public void DisablePickUp()
	{
		canBePickedUp = false;
	}

	public bool CanBePickedUp()
	{
		return canBePickedUp;
	}

	public Bounds GetBounds()
	{
		return boundsCollider.bounds;
	}
}

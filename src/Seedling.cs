using UnityEngine;

/// <summary>
/// The seedling of the Planter, dragged into the hole. onDrag fires on each move and onDrop on the
/// release; once planted it is disabled and stays where it was put.
/// </summary>
public class Seedling : MonoBehaviour {
	public delegate void Dragged();
	public delegate void Dropped();
	public Dragged onDrag;
	public Dropped onDrop;

	public BoxCollider boundsCollider;
	public GameObject seed;

	private Vector2 previousScreenPosition;

	private void OnPress(bool press) {
		if (press) {
			previousScreenPosition = UICamera.currentTouch.pos;
		} else if (onDrop != null) {
			onDrop();
		}
	}

	void OnDrag(Vector2 delta) {
		if (UICamera.currentTouch == null || !collider.enabled) {
			return;
		}

		Vector2 currentTouchScreenPosition = UICamera.currentTouch.pos;
		gameObject.transform.localPosition += Camera.main.ScreenToWorldPoint(currentTouchScreenPosition) - Camera.main.ScreenToWorldPoint(previousScreenPosition);
		previousScreenPosition = currentTouchScreenPosition;
		if (onDrag != null) {
			onDrag();
		}
	}

	public Bounds GetBounds() {
		return boundsCollider.bounds;
	}

	public void HideSeed() {
		seed.SetActive(false);
	}

	/// <summary>
	/// It can no longer be dragged; it stays visible.
	/// </summary>
	public void Disable() {
		collider.enabled = false;
	}
}

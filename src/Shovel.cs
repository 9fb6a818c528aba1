using UnityEngine;

/// <summary>
/// Draggable loosening tool, the Gopher without its bone animation: in use while pressed, moved by
/// the touch, and sprung back inside the constraint corners on release. The Rake and the Chicken
/// are dragged the same way.
/// </summary>
public class Shovel : MonoBehaviour {

	public BoxCollider boundsCollider;
	public Transform bottomLeftToolConstrain;
	public Transform topRightToolConstrain;

	private Vector2 previousScreenPosition;
	private bool beingUsed;
	private bool wasDragged;

	/// <summary>
	/// Runs after every Update, so WasDragged is true only in the frame a drag event arrived.
	/// </summary>
	void LateUpdate() {
		wasDragged = false;
	}

	private void OnPress(bool press) {
		beingUsed = press;
		if (press) {
			previousScreenPosition = UICamera.currentTouch.pos;
		} else {
			ConstrainTool();
		}
	}

	private void OnDrag(Vector2 delta) {
		if (UICamera.currentTouch == null) {
			return;
		}

		Vector2 currentTouchScreenPosition = UICamera.currentTouch.pos;
		gameObject.transform.localPosition += Camera.main.ScreenToWorldPoint(currentTouchScreenPosition) - Camera.main.ScreenToWorldPoint(previousScreenPosition);
		previousScreenPosition = currentTouchScreenPosition;
		wasDragged = true;
	}

	/// <summary>
	/// As Gopher's: the tool's collider is kept inside the corners, easing back in 0.2 s with the
	/// collider off.
	/// </summary>
	private void ConstrainTool() {
		BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
		Vector3 half = boxCollider.size / 2f;
		Vector3 position = gameObject.transform.position;
		Vector3 constrainedPosition = gameObject.transform.localPosition;
		Vector3 bottomLeft = gameObject.transform.parent.InverseTransformPoint(bottomLeftToolConstrain.position);
		Vector3 topRight = gameObject.transform.parent.InverseTransformPoint(topRightToolConstrain.position);

		if (position.x - half.x < bottomLeftToolConstrain.position.x) {
			constrainedPosition.x = bottomLeft.x + half.x;
		} else if (position.x + half.x > topRightToolConstrain.position.x) {
			constrainedPosition.x = topRight.x - half.x;
		}
		if (position.y - half.y < bottomLeftToolConstrain.position.y) {
			constrainedPosition.y = bottomLeft.y + half.y;
		} else if (position.y + half.y > topRightToolConstrain.position.y) {
			constrainedPosition.y = topRight.y - half.y;
		}

		if (constrainedPosition != gameObject.transform.localPosition) {
			boxCollider.enabled = false;
			TweenPosition posComponent = TweenPosition.Begin(gameObject, 0.2f, constrainedPosition);
			posComponent.onFinished.Clear();
			EventDelegate.Add(posComponent.onFinished, delegate {
				boxCollider.enabled = true;
			});
		}
	}

	public void Enable() {
		gameObject.SetActive(true);
	}

	public void Disable() {
		gameObject.SetActive(false);
	}

	public bool IsEnabled() {
		return gameObject.activeSelf;
	}

	public bool IsBeingUsed() {
		return beingUsed;
	}

	public bool WasDragged() {
		return wasDragged;
	}

	public Bounds GetBounds() {
		return boundsCollider.bounds;
	}
}

using UnityEngine;

// Attach this class to a GameObject to create a flying flower effect.
public class FlyingFlower : MonoBehaviour {

	public FinishedMoving finishedMoving;

	public delegate void FinishedMoving();
	
	private GameObject flowerObject;
	
	public void SetFlower(Flower flower) {
		// happens when planting seedling from seedling at edge of garden
		this.flowerObject = flower.CreateBloomWithStem();
		// The stem is hidden so that only the bloom flies.
		Transform stem = this.flowerObject.transform.Find("Stem");
		if (stem != null) {
			stem.gameObject.SetActive(false);
		}
		this.flowerObject.transform.parent = this.gameObject.transform;
		this.flowerObject.transform.localPosition = Vector3.zero;
		this.flowerObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
	}
	
	public void Animate(Vector3 fromWorldPosition, Vector3 toWorldPosition) {
		// Both ends share the target's z, so the tween only moves in x and y.
		fromWorldPosition.z = toWorldPosition.z;
		// The object is placed at each world position in turn to read that position in
		// parent-local space, which the tween uses; it ends up at the target until the tween
		// starts.
		this.gameObject.transform.position = fromWorldPosition;
		Vector3 fromLocalPosition = this.gameObject.transform.localPosition;
		this.gameObject.transform.position = toWorldPosition;
		Vector3 toLocalPosition = this.gameObject.transform.localPosition;

		float duration = 0.8f;

		TweenPosition tweenPosition = TweenPosition.Begin(this.gameObject, duration, toLocalPosition);
		tweenPosition.from = fromLocalPosition;
		tweenPosition.method = UITweener.Method.EaseOut;
		EventDelegate.Add(tweenPosition.onFinished, () => {
			if (this.finishedMoving != null) {
				this.finishedMoving();
			}
		});

		// Makes the flower shrink while moving towards the flower bed.
		TweenScale.Begin(this.gameObject, duration, new Vector3(0.4f, 0.4f, 0.4f));
	}
}

using UnityEngine;


// This class animates a seedling flying along a curved path, leaving a particle trail behind it.
public class FlyingSeedling : MonoBehaviour {

	public FinishedMoving finishedMoving;				// When the seedling stops moving.

	public delegate void FinishedMoving();
	
	public GameObject sprite;							// The flying seedling sprite.
	private GameObject trailObject;						// Object that the particles appear on.
	private ParticleSystem trailEmitter;				// The particles that appear on the seedlings to emulate a trail as the seedling moves.

	private float duration;
	private float timeElapsed;
	private BezierCurve curve;
	private bool animating;
	private bool shouldDestroy;
	
	private void Awake() {
		// Creates the trail particles on the seedling object.
		this.trailObject = NGUITools.AddChild(this.gameObject, (GameObject)Resources.Load("Particles/ExpandedPlotInterface/EPI_Seedling_MovementTrail", typeof(GameObject)));
		this.trailEmitter = this.trailObject.GetComponent<ParticleSystem>();
		this.trailObject.SetActive(false);
		this.trailEmitter.enableEmission = false;
	}

	private void Update() {
		// This runs every frame as the seedling is moving.
		if (this.animating) {
			// Moves a tiny bit.
			float normalizedProgress = Mathf.Clamp01(this.timeElapsed / this.duration);
			Vector3 position = this.curve.Calculate(normalizedProgress);
			this.gameObject.transform.localPosition = position;
			// Time is added after sampling, so the first frame draws the start point and the last
			// frame lands exactly on the end.
			this.timeElapsed += Time.deltaTime;
				
			// If seedling has moved all the way to the bed
			if (normalizedProgress >= 1) {
				this.animating = false;
				this.trailEmitter.enableEmission = false;
				// This call has no null check, so finishedMoving must be assigned before Animate.
				this.finishedMoving();
			}
		}
		
		// Once the seedling has stopped moving, this will remove it after the last trail particle has disappeared.
		if (this.shouldDestroy && this.trailEmitter != null && this.trailEmitter.particleCount <= 0) {
			Destroy(this.gameObject);
		}
	}

	// Plays the seedling flying from world position to a local position in a bezier curve path.
	public void Animate(Vector3 fromWorldPosition, Vector3 toLocalPosition) {
		this.trailObject.SetActive(true);
		this.trailEmitter.Play();
		this.trailEmitter.enableEmission = true;
		this.gameObject.transform.position = fromWorldPosition;
		Vector3 fromLocalPosition = this.gameObject.transform.localPosition;
		// The control points make the path run across horizontally first, then vertically into the
		// target.
		Vector3 control1 = new Vector3(
			fromLocalPosition.x + (toLocalPosition.x - fromLocalPosition.x) * 0.5f,
			fromLocalPosition.y,
			fromLocalPosition.z
		);
		Vector3 control2 = new Vector3(
			toLocalPosition.x,
			toLocalPosition.y + (fromLocalPosition.y - toLocalPosition.y) * 0.5f,
			fromLocalPosition.z
		);
		float distance = Vector2.Distance(fromLocalPosition ,toLocalPosition);
		// The duration scales with distance at 1.8 seconds per 1000 local units, so 500 units
		// takes 0.9 seconds. A zero distance gives a zero duration; 0/0 then clamps to NaN, so the
		// end is never reached.
		this.duration = distance / 1000.0f * 1.8f;
		this.curve = new BezierCurve(fromLocalPosition, control1, control2, toLocalPosition);
		this.timeElapsed = 0.0f;
		this.animating = true;
	}
	
	// Once the flower has stopped animating, hide the body and trigger the trail to destroy itself.
	public void Hide() {
		this.sprite.gameObject.SetActive(false);
		this.shouldDestroy = true;
	}
}

/*
 * Pans and scales a 2D map view by moving the camera transform and scaling a separate transform.
 * Pans apply at once, while bounds correction eases the camera over 0.2 seconds through Update.
 * Any new move cancels a running animation.
 */
using UnityEngine;

public class Map : MonoBehaviour {
		public tk2dCamera camera;
		
		public Transform cameraTransform;
		public Transform scaleTransform;
		
		public Vector2 bounds;
		
		private Vector3 position;
		private float scale;
		
		private bool animating;
		
		private Vector3 startPosition;
		private Vector3 targetPosition;
		private float duration;
		private float timeElapsed;
		
		void Awake() {
			position = cameraTransform.localPosition;
			scale = 1;
		}
		
		void Update() {
			if(animating) {
				timeElapsed += Time.deltaTime;
				
				float t = Mathf.Clamp01(timeElapsed/duration);
				// With t running from 0 to 1 over duration, sin(π/2·t) eases out; for example,
				// t=0.5 covers about 0.71 of the distance.
				float x = Mathf.Sin(Mathf.PI/2 * t);
				
				Vector3 p = Vector3.Lerp(startPosition, targetPosition, x);
				SetPosition(p);
				
				// Because t is clamped, the last frame lands exactly on targetPosition.
				if(t >= 1)
				   animating = false;
			}
		}
		
		public void Pan(Vector3 delta) {
			MoveTo(position + delta, false);
		}
		
		public void PanTo(Vector3 newPosition) {
			MoveTo(newPosition, false);
		}
		
		public void ApplyMomentum() {
		}
		
		private void MoveTo(Vector3 newPosition, bool animated) {
			// Cleared first so Update's easing can't overwrite a direct pan on the next frame.
			animating = false;
			
			if(animated) {
				animating = true;
				startPosition = position;
				targetPosition = newPosition;
				duration = .2f;
				timeElapsed = 0;
			}
			else {
				SetPosition(newPosition);
			}
		}
		
		private void SetPosition(Vector3 newPosition) {
			position = cameraTransform.localPosition;
			position = newPosition;
			// The camera keeps its own depth.
			position.z = cameraTransform.localPosition.z;
			cameraTransform.localPosition = position;
		}
		
		public void RestrictToBounds(bool animated) {
			float camHeight = camera.camera.orthographicSize * 2;
			// Size 5 on a 1920x1080 screen gives height 10 and width about 17.8.
			float camWidth = camHeight * Screen.width / Screen.height;
			
			float sceneMinX = position.x - camWidth/2;
			float sceneMaxX = position.x + camWidth/2;
			float sceneMaxY = position.y + camHeight/2;
			float sceneMinY = position.y - camHeight/2;
			Bounds mapBounds = GetBounds();
			Vector3 delta = Vector3.zero;
			
			// If the view is wider than the map, fitting the left edge takes priority.
			if(sceneMinX < mapBounds.min.x) {
				delta.x = (mapBounds.min.x - sceneMinX);
			}
			else if(sceneMaxX > mapBounds.max.x) {
				delta.x = -(sceneMaxX-mapBounds.max.x);
			}
			
			if(sceneMaxY > mapBounds.max.y) {
				delta.y = -(sceneMaxY-mapBounds.max.y);
			}
			else if(sceneMinY < mapBounds.min.y) {
				delta.y = (mapBounds.min.y - sceneMinY);
			}
			
			if(delta != Vector3.zero) {
				MoveTo(position + delta, true);
			}
		}
		
		public void Zoom(float zoom) {
			Scale(zoom);
		}
		
		public void ResetZoom(bool animated) {
			Scale(1);
		}
		
		private void Scale(float s) {
			scale = s;
			scaleTransform.localScale = new Vector3(scale, scale, 1);
		}
		
		private Bounds GetBounds() {
			// Bounds (20,10) at scale 2 span -20..20 by -10..10.
			return new Bounds(Vector3.zero, bounds*scale);
		}
}

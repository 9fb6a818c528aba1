/*
 * Chains Bezier segments into one path with a global t from 0 to 1, giving each segment an equal
 * share of t. Length, and the t for a given distance, are approximated by sampling each segment in
 * 0.01 steps.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BezierPathController : MonoBehaviour
{
	public BezierPath[] paths;
	
	private void Update ()
	{
	}
	
	public Vector3 Calculate (float t)
	{
		float converted = t * paths.Length;
		// For example, three paths and t=0.5 give converted = 1.5, which is segment 1 at local t
		// 0.5. t=1 is clamped to the last segment at local t 1.
		int index = Mathf.Clamp(Mathf.FloorToInt(converted), 0, paths.Length - 1);
		BezierPath path = paths[index];
		return path.Calculate(converted - index);
	}
	
	public float GetApproximateLength ()
	{
		float length = 0f;
		for (int j = 0; j < paths.Length; j++) {
			BezierPath path = paths[j];
			
			float t = 0f;
			while (t < 1f) {
				Vector3 p1 = path.Calculate(t);
				t+= 0.01f;
				Vector3 p2 = path.Calculate(Mathf.Clamp01(t));
				// Only x and y count here, because the conversion to Vector2 drops z.
				length += Vector2.Distance(p1, p2);
			}
		}
		
		return length;
	}
	
	public float GetT (float distance)
	{
		float prevLength = 0f;
		float length = 0f;
		for (int j = 0; j < paths.Length; j++) {
			BezierPath path = paths[j];
			
			float t = 0f;
			while (t < 1f) {
				Vector3 p1 = path.Calculate(t);
				t+= 0.01f;
				Vector3 p2 = path.Calculate(Mathf.Clamp01(t));
				prevLength = length;
				length += Vector2.Distance(p1, p2);
				if (length >= distance) {
					// The step start plus the fraction of the distance inside the step gives
					// segment j's local t, which is then scaled back to the global range. A
					// distance beyond the total length returns 0.
					float myt = t - 0.01f + (float)j;
					myt += Mathf.InverseLerp(prevLength, length, distance) * 0.01f;
					return myt / paths.Length;
				}
			}
		}
		return 0f;
	}
}

// Stand-in for the Unity engine (UnityEngine): ray casts against box colliders, a 2D rigid body that keeps its state.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;

	}

	public static class Physics
	{
		/// <summary>Finds the nearest enabled box collider of an active object that the ray meets within maxDistance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			foreach (BoxCollider c in Object.FindObjectsOfType(typeof(BoxCollider)))
			{
				if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) continue;
				Bounds b = c.bounds;
				Vector3 lo = b.min, hi = b.max;
				float t0 = 0f, t1 = best;
				if (Slab(origin.x, direction.x, lo.x, hi.x, ref t0, ref t1) && Slab(origin.y, direction.y, lo.y, hi.y, ref t0, ref t1)
					&& Slab(origin.z, direction.z, lo.z, hi.z, ref t0, ref t1) && (hitInfo.collider == null || t0 < best))
				{
					best = t0;
					hitInfo.collider = c;
					hitInfo.distance = t0;
					hitInfo.point = origin + direction * t0;
				}
			}
			return hitInfo.collider != null;
		}

		static bool Slab(float o, float d, float lo, float hi, ref float t0, ref float t1)
		{
			if (d == 0f) return o >= lo && o <= hi;
			float a = (lo - o) / d, b = (hi - o) / d;
			if (a > b) { float t = a; a = b; b = t; }
			if (a > t0) t0 = a;
			if (b < t1) t1 = b;
			return t0 <= t1;
		}
	}

	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public float gravityScale = 1f;
		public Vector2 velocity;

		public void AddForce(Vector2 force, ForceMode2D mode) { velocity += force; }
	}
}

// Stand-in for the Unity engine (UnityEngine): orthographic cameras and the screen size.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		/// <summary>The first enabled camera of an active object.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
				{
					if (c != null && c.enabled && c.gameObject.activeInHierarchy) return c;
				}
				return null;
			}
		}

		/// <summary>Pixels (origin bottom left) to world; z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			return new Vector3(c.x + (p.x * 2f / Screen.width - 1f) * w, c.y + (p.y * 2f / Screen.height - 1f) * h, c.z + p.z);
		}
	}

	public static class Screen
	{
		/// <summary>Screen size in pixels; the host may set it.</summary>
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}
}

// Stand-in for the project's NGUI buttons drawn with 2D Toolkit (UIButtonTk2d, UIImageButtonTk2d).
using UnityEngine;

/// <summary>A button whose isEnabled turns its collider, and so its touches, on and off.</summary>
public class UIButtonTk2d : MonoBehaviour
{
	public bool isEnabled
	{
		get { Collider c = collider; return enabled && c != null && c.enabled; }
		set { Collider c = collider; if (c != null) c.enabled = value; else enabled = value; }
	}
}

public class UIImageButtonTk2d : UIButtonTk2d
{
}

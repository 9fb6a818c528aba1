using UnityEngine;

/// <summary>
/// An NGUI button drawn with 2D Toolkit: isEnabled turns its collider, and so its touches, on and
/// off.
/// </summary>
public class UIButtonTk2d : MonoBehaviour
{
	public bool isEnabled
	{
		get
		{
			Collider c = collider;
			return enabled && c != null && c.enabled;
		}
		set
		{
			Collider c = collider;
			if(c != null)
			{
				c.enabled = value;
			}
			else
			{
				enabled = value;
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// A lane of the neighbour game on screen. Clouds are its children and walk from start to end;
/// its collider sits two levels below it, where NeighborFlower's raycast looks for it, and its two
/// bursts sweep the lane from start to end.
/// </summary>
public class Region : MonoBehaviour
{
	public Transform start;
	public Transform end;
	public Burst burst;
	public Burst whiteBurst;
	public GameObject highlight;

	private Flower.Color color;

	public void SetColor (Flower.Color _color)
	{
		color = _color;
	}

	public Flower.Color GetColor ()
	{
		return color;
	}

	public void Highlight ()
	{
		highlight.SetActive (true);
	}

	public void Unhighlight ()
	{
		highlight.SetActive (false);
	}

	/// <summary>
	/// In the lane's own space, where its clouds are placed.
	/// </summary>
	public Vector3 GetStartPosition ()
	{
		return start.localPosition;
	}

	public Vector3 GetEndPosition ()
	{
		return end.localPosition;
	}

	public Burst GetBurst ()
	{
		return burst;
	}

	public Burst GetWhiteBurst ()
	{
		return whiteBurst;
	}
}

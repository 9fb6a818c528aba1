using UnityEngine;

/// <summary>
/// One colour button of the flower colour pickers (Prefabs/Swatch). A click reports the colour
/// through swatchClicked; a locked swatch (a colour not owned, or a placeholder) reports nothing.
/// </summary>
public class Swatch : MonoBehaviour
{
	public delegate void SwatchClicked(Flower.Color color);
	public SwatchClicked swatchClicked;

	public tk2dBaseSprite fill;
	public GameObject highlight;
	public GameObject lockedFrame;

	private Flower.Color color;

	/// <summary>
	/// None is the pickers' placeholder: it shows an empty fill.
	/// </summary>
	public void SetColor(Flower.Color _color)
	{
		color = _color;
		fill.color = color == Flower.Color.None ? Color.clear : (Color)Flower.GetColorForFlowerColor(color);
	}

	public Flower.Color GetColor()
	{
		return color;
	}

	public void Lock()
	{
		lockedFrame.SetActive(true);
	}

	public void Highlight()
	{
		highlight.SetActive(true);
	}

	public void Unhighlight()
	{
		highlight.SetActive(false);
	}

	private void OnClick()
	{
		if (!lockedFrame.activeSelf && swatchClicked != null)
		{
			swatchClicked(color);
		}
	}
}

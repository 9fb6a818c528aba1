/*
 * Fills a clipped sprite to show the requirement progress for one flower color.
 */
using UnityEngine;

public class BasketColorMeter : MonoBehaviour
{
	public Flower.Color color;
	public tk2dClippedSprite fillSprite;
	
	// Use this for initialization
	private void Awake ()
	{
		UpdateMeter();
	}
	
	public void UpdateMeter ()
	{
		SetPercentage(FlowerColorRequirement.GetFlowerRequirementProgress(color));
	}
	
	public void SetPercentage (float p)
	{
		// Progress p sets the clip height, starting at 0.12 and rising to 0.77 at full. For
		// example, p = 0.5 shows a height of 0.385.
		fillSprite.ClipRect = new Rect(0f, 0.12f, 1f, p * 0.77f);
	}
}

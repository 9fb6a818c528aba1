/*
 * Shows a colored meter that fills to a progress value from 0 to 1. SetProgress clamps the value,
 * clips fillSprite to that height and switches the full-state pieces on at 1. It can also spawn a
 * one-time particle burst on filling. UpdateColor tints every colorizable sprite and can show
 * white while the meter is empty.
 */
using UnityEngine;

public class FlowerCounter : MonoBehaviour
{
	public tk2dBaseSprite[] colorizableSprites;
	public GameObject fill;
	public tk2dBaseSprite fillSpriteBackground;
	public tk2dClippedSprite fillSprite;

	public GameObject center;
	public GameObject particles;
	public GameObject glow;
	
	public bool dontColorizeIfEmpty;
	public bool playParticlesWhenFull;

	private Color color;
	
	private float progress;
	/// <summary>
	/// float.MinValue marks that SetProgress has never been called.
	/// </summary>
	private float previousProgress = float.MinValue;

	private bool particlesPlayed;

	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetColor(Color _color)
	{
		color = _color;

		UpdateColor();
	}
	
	public void SetProgress(float p)
	{
		// A counter whose first value is already full is marked as played, so it shows no burst.
		if(previousProgress == float.MinValue && p >= 1f)
		{
			particlesPlayed = true;
		}

		previousProgress = progress;
		// Values outside 0 to 1 are clamped; 1.3 becomes 1 and counts as full.
		progress = Mathf.Clamp01(p);
		UpdateFill();
	}

	void UpdateColor()
	{
		Color c = color;

		// With dontColorizeIfEmpty set, an empty meter is white. Because UpdateFill ends with this
		// call, the tint changes as progress crosses 0.
		if(dontColorizeIfEmpty && progress <= 0)
		{
			c = Color.white;
		}

		for(int i = 0; i < colorizableSprites.Length; i++)
		{
			colorizableSprites[i].color = c;
		}
	}
	
	void UpdateFill()
	{
		float height = progress;
		
		Rect clipRect = fillSprite.ClipRect;
		// The clip height is set directly to the progress value, so 0.25 gives a clip height of
		// 0.25.
		clipRect.height = height;
		fillSprite.ClipRect = clipRect;
		
		if(progress >= 1f)
		{
			fill.SetActive(false);
			center.SetActive(true);
			particles.SetActive(true);
			glow.SetActive(true);

			// particlesPlayed is never cleared here, so the burst plays at most once per counter,
			// even if progress drops and fills again.
			if(playParticlesWhenFull && !particlesPlayed)
			{
				GameObject obj = (GameObject)Instantiate(Resources.Load("Particles/ExpandedPlotInterface/EPI_BasketColorAmtReached", typeof(GameObject)));
				obj.transform.parent = particles.transform;
				obj.transform.localPosition = new Vector3(0f, 0f, -5f);
				obj.transform.localScale = Vector3.one;

				obj.AddComponent<CFX_AutoDestructShuriken>();

				particlesPlayed = true;
			}
		}
		else
		{
			fill.SetActive(true);
			// The fill background is hidden while progress is exactly 0.
			fillSpriteBackground.gameObject.SetActive(progress > 0);
			center.SetActive(false);
			particles.SetActive(false);
			glow.SetActive(false);
		}
		
		UpdateColor();
	}
}

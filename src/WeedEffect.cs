/*
 * Shows "grass2", then "grass3", then hides the sprite, at 0.15-second steps. Calls to Animate
 * during the roughly 0.45-second run are ignored until Animate4 clears animating.
 */
using UnityEngine;

public class WeedEffect : MonoBehaviour
{
	public tk2dSprite sprite;

	private bool animating;

	public void Animate()
	{
		if (animating)
		{
			return;
		}

		animating = true;
		sprite.gameObject.SetActive(true);
		sprite.SetSprite("grass2");
		Invoke("Animate2", .15f);
	}

	private void Animate2()
	{
		CancelInvoke("Animate2");
		sprite.SetSprite("grass3");
		Invoke("Animate3", .15f);
	}

	private void Animate3()
	{
		CancelInvoke("Animate3");
		sprite.gameObject.SetActive(false);
		Invoke("Animate4", .15f);
	}

	private void Animate4()
	{
		CancelInvoke("Animate4");
		animating = false;
	}
}

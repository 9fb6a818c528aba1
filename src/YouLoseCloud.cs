/*
 * Flash runs one blend cycle on a copied material. It waits delay seconds, ramps _Blend from 0 to
 * strength over half of _duration, and keeps it there for _hold seconds. It then ramps back to 0,
 * also over _hold, because holding stays true. Flash(0.5, 2, 2, 0.8) waits 0.5 s, rises for 1 s,
 * holds for 2 s and falls for 2 s; calls made during a run are ignored.
 */
using UnityEngine;

public class YouLoseCloud : MonoBehaviour
{
	Material material;
	bool animating = false;
	float delay;
	float duration;
	float hold;
	float target;
	float timeElapsed;
	bool delaying = false;
	bool holding = false;
	bool reverse = false;

	void Awake()
	{
		// Copies the shared material so that the new shader and _Blend changes affect only this
		// renderer.
		material = new Material(gameObject.renderer.sharedMaterial);
		material.shader = Shader.Find("SolidColorOverlay");
		gameObject.renderer.material = material;
	}

	void Update()
	{
		if (delaying)
		{
			if (timeElapsed >= delay)
			{
				timeElapsed = 0f;
				delaying = false;
				animating = true;
			}
			timeElapsed += Time.deltaTime;
		}

		if (animating)
		{
			// While holding, which includes the reverse phase, t is measured against hold rather
			// than duration; t reaching 1 moves the cycle to its next phase.
			float t = Mathf.Clamp01(timeElapsed / (holding ? hold : duration));
			float v = Mathf.Lerp(0f, target, t);
			if (holding)
				v = target;

			if (reverse)
				v = Mathf.Lerp(target, 0f, t);

			material.SetFloat("_Blend", v);

			timeElapsed += Time.deltaTime;
			if (t >= 1f)
			{
				if (!holding)
				{
					holding = true;
					timeElapsed = 0f;
				}
				else if (!reverse)
				{
					timeElapsed = 0f;
					reverse = true;
				}
				else
				{
					animating = false;
				}
			}
		}
	}

	public void Flash(float _delay, float _duration, float _hold, float strength)
	{
		if (delaying || animating)
			return;

		delaying = true;
		delay = _delay;
		duration = _duration / 2f;
		hold = _hold;
		target = strength;
		timeElapsed = 0f;
		holding = false;
		reverse = false;
	}
}

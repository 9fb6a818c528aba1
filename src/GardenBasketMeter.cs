/*
 * Moves a gauge needle toward a clamped progress value and raises events when the meter is shown
 * or hidden. UpdateProgress either snaps the needle or starts an animation that Update runs in two
 * phases: a fast climb to the target, then a fading spring wobble around it. SetNeighbor should
 * run first, because the happy and sad markers and the first particle burst are judged against its
 * divider.
 */
using UnityEngine;

public class GardenBasketMeter : MonoBehaviour
{
	public delegate void MeterShown();
	public MeterShown meterShown;
	
	public delegate void MeterClosed();
	public MeterClosed meterClosed;
	
	public Gauge gauge;
	public BezierPathController bezierPathController;

	public GameObject happy;
	public GameObject sad;
	public GameObject closeButton;
	
	private bool animating;
	/// <summary>
	/// Gauge fraction where the neighbor's requirement sits; it stays 0 until SetNeighbor assigns
	/// it, so every target counts as reaching it.
	/// </summary>
	private float divider;

	private void Awake()
	{
		SetValue(0f);
	}
	
	private bool animateToStartingPosition;
	
	private float current;
	private float target;
	
	private float timeElapsed;
	
	private bool dividerBurstPlayed;
	private bool endBurstPlayed;
	private float duration;
	
	private void Update()
	{
		if(animating)
		{
			if(animateToStartingPosition)
			{
				// The first phase climbs at 4 units per second, so going from 0 to 1 takes a
				// quarter second; a current already above the target is clamped down to it on the
				// first frame.
				current += Time.deltaTime * 4f;
				if(current >= target)
				{
					current = Mathf.Clamp(current, 0f, target);
					animateToStartingPosition = false;
				}
				SetValue(current);
			}
			else
			{
				float temp = Spring(timeElapsed, target);
				// While both the needle and the next sample lie past an end of the 0..1 range, the
				// phase is stepped by 0.05; duration moves with timeElapsed, so the amplitude
				// stays the same and only the sine phase changes.
				while((current >= 1f && temp >= 1f) || (current < 0f && temp < 0f))
				{
					timeElapsed += 0.05f;
					duration += 0.05f;
					temp = Spring(timeElapsed, target);
				}
				current = temp;
				SetValue(current);
				
				if(timeElapsed >= duration)
				{
					current = target;
					animating = false;
				}

				timeElapsed += Time.deltaTime;
			}
			
			if(current >= divider && target >= divider && !dividerBurstPlayed)
			{
				dividerBurstPlayed = true;
				gauge.PlayBurst();
			}

			// The flags are not cleared anywhere in this class, so each burst plays at most once
			// for the component's lifetime.
			if(current >= 1f && target >= 1f && !endBurstPlayed)
			{
				endBurstPlayed = true;
				gauge.PlayBurst();
			}
		}
		else
		{
			gauge.StopEmitter();
		}
	}
	
	public float Spring(float x, float target)
	{
		float frequency = 10f;
		float damp = 20f;
		// The amplitude is (x - duration)^2 / 20: with duration 2.5 it starts at 0.3125 and
		// reaches zero at x = duration, where the value rests on target.
		return Mathf.Sin(frequency * x) * (Mathf.Pow(x - duration, 2.0f) / damp) + target;
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
		
		if(meterShown != null)
		{
			meterShown();
		}
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
		
		if(meterClosed != null)
		{
			meterClosed();
		}
	}
	
	public bool IsEnabled()
	{
		return gameObject.activeSelf;
	}
	
	public void SetNeighbor(Neighbor neighbor)
	{
		if(neighbor == null)
		{
			return;
		}		
		divider = FlowerRequirement.GetDividerValue(neighbor);
		gauge.SetDividerT(divider);
		sad.transform.position = bezierPathController.Calculate(divider);
	}
	
	private void SetValue(float v)
	{
		gauge.SetNeedleT(v);
	}
	
	public void UpdateProgress(float p, bool animated)
	{
		float pp = Mathf.Clamp01(p);
		// Animation is skipped when the clamped value equals the current one; for example, p = 1.4
		// clamps to 1 and does nothing if the needle already sits at 1.
		bool a = animated && (current != pp);

		target = pp;
		if(target >= divider)
		{
			happy.SetActive(true);
			sad.SetActive(true);
		}
		else
		{
			happy.SetActive(false);
			sad.SetActive(false);
		}
		if(a)
		{
			animating = true;
			timeElapsed = 0f;
			duration = 2.5f;
			animateToStartingPosition = true;
			gauge.PlayEmitter();
		}
		else
		{
			SetValue(pp);
		}
	}
}

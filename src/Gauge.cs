/*
 * Turns two dial transforms about the z axis from normalized values and controls the needle and
 * burst particles.
 */
using UnityEngine;

public class Gauge : MonoBehaviour
{
	public Transform needle;
	public float needleFrom;
	public float needleTo;
	
	public Transform divider;
	public float dividerFrom;
	public float dividerTo;
	
	public ParticleSystem needleEmitter;
	public ParticleSystem burstEmitter;
	
	private float needleT;
	private float dividerT;

	public void PlayEmitter()
	{
		needleEmitter.Play();
	}
	
	public void StopEmitter()
	{
		// Stop is called only while the emitter is playing.
		if(needleEmitter.isPlaying)
		{
			needleEmitter.Stop();
		}
	}
	
	public void PlayBurst()
	{
		burstEmitter.Play();
	}
	
	public void SetNeedleT(float t)
	{
		needleT = Mathf.Clamp01(t);
		// t is clamped to 0..1 and mapped linearly between the two angles; with needleFrom 90 and
		// needleTo -90, t = 0.25 gives 45 degrees.
		float rot = Mathf.Lerp(needleFrom, needleTo, needleT);
		needle.localEulerAngles = new Vector3(0f, 0f, rot);
	}
	
	public void SetDividerT(float t)
	{
		dividerT = Mathf.Clamp01(t);
		float rot = Mathf.Lerp(dividerFrom, dividerTo, dividerT);
		divider.localEulerAngles = new Vector3(0f, 0f, rot);
	}
}

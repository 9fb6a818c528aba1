// Stand-in for Cartoon FX (CFX_AutoDestructShuriken): destroys its object once its particle system has stopped.
using System.Collections;
using UnityEngine;

public class CFX_AutoDestructShuriken : MonoBehaviour
{
	void OnEnable()
	{
		StartCoroutine(CheckIfAlive());
	}

	IEnumerator CheckIfAlive()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.5f);
			ParticleSystem ps = GetComponent<ParticleSystem>();
			if (ps == null || !ps.isPlaying)
			{
				Destroy(gameObject);
				break;
			}
		}
	}
}

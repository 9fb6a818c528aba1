/*
 * Cycles the trailing dots on a text label every 0.8 seconds. It strips any existing trailing
 * periods, then appends 0, 1, 2 or 3 in turn, restarting at zero each time the object is enabled.
 */
using UnityEngine;

public class AnimatedDots : MonoBehaviour
{
	public tk2dTextMesh text;
	
	private int dotCount;
	
	private void OnEnable ()
	{
		dotCount = 0;
		Animate();
	}
	
	private void Animate ()
	{
		CancelInvoke("Animate");
		
		string str = text.text;
		// An empty label stops the cycle, because no further Invoke is scheduled.
		if (str.Length == 0)
			return;
		
		int periodCount = 0;
		for (; periodCount < str.Length && str[str.Length - 1 - periodCount] == '.'; periodCount++) {
						
		}
		
		str = str.Remove(str.Length - periodCount, periodCount);
		
		for (int i = 0; i < dotCount; i++) {
			str += ".";
		}
		
		dotCount++;
		if (dotCount > 3)
			dotCount = 0;
		
		text.text = str;
		text.Commit();
		
		Invoke("Animate", 0.8f);
	}
}

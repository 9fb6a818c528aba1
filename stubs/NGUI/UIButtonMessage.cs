// Stand-in for NGUI (UIButtonMessage): on click, calls a method by name on the target object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	/// <summary>The object that receives the call; its own object when null.</summary>
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

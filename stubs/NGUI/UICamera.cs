// Stand-in for NGUI (UICamera): the touch events, which the host raises with Press, Drag, Release and Tap.
using UnityEngine;

/// <summary>
/// Put on the interface camera; while every UICamera is disabled, touches are ignored. The host's
/// calls send OnPress, OnDrag and OnClick as NGUI does, reading the touch's fields at each step
/// because the game hands a touch over by assigning them.
/// </summary>
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public GameObject current;
		public GameObject pressed;
		public GameObject dragged;
	}

	/// <summary>The camera sending the current event (null between events).</summary>
	public static UICamera current;
	/// <summary>The touch of the current event (null between events).</summary>
	public static MouseOrTouch currentTouch;

	static MouseOrTouch touch;
	static bool moved;

	/// <summary>Touches down on the target (hit only when active with an enabled collider) and sends OnPress(true).</summary>
	public static void Press(GameObject target, Vector2 screenPos)
	{
		if (target != null && (!target.activeInHierarchy || target.collider == null || !target.collider.enabled)) target = null;
		touch = new MouseOrTouch();
		touch.pos = screenPos;
		touch.current = touch.pressed = touch.dragged = target;
		moved = false;
		if (!Begin()) { touch = null; return; }
		Send(touch.pressed, "OnPress", true);
		End();
	}

	/// <summary>Moves the touch and sends OnDrag(delta) to the dragged object.</summary>
	public static void Drag(Vector2 screenDelta)
	{
		if (!Begin()) return;
		touch.delta = screenDelta;
		touch.pos += screenDelta;
		moved = true;
		Send(touch.dragged, "OnDrag", screenDelta);
		End();
	}

	/// <summary>Lifts the touch: OnPress(false) to the pressed object, then OnClick when it did not drag.</summary>
	public static void Release()
	{
		if (!Begin()) return;
		Send(touch.pressed, "OnPress", false);
		if (!moved) Send(touch.pressed, "OnClick", null);
		touch = null;
		End();
	}

	/// <summary>Press and release on the target.</summary>
	public static void Tap(GameObject target)
	{
		Press(target, Vector2.zero);
		Release();
	}

	static bool Begin()
	{
		if (touch == null) return false;
		Object[] cams = FindObjectsOfType(typeof(UICamera));
		current = null;
		foreach (UICamera cam in cams) if (cam.enabled) { current = cam; break; }
		if (cams.Length > 0 && current == null) return false;
		currentTouch = touch;
		return true;
	}

	static void End()
	{
		current = null;
		currentTouch = null;
	}

	static void Send(GameObject go, string name, object arg)
	{
		if (go != null) go.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
	}
}

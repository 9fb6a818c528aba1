using UnityEngine;
using System.Collections.Generic;

public class EscapeKeyListener : MonoBehaviour
{
	/// <summary>
	/// Newer handlers sit later in the list. Add ignores duplicates, so one handler is never told
	/// twice for a single press.
	/// </summary>
	private static List<EscapeKeyHandler> handlers = new List<EscapeKeyHandler>();
	
	private static EscapeKeyListener listener;
	
	private static void CreateListenerObject()
	{
		// A destroyed listener compares equal to null here and gets rebuilt.
		if (listener == null)
		{
			// Create listener object
			GameObject listenerObj = new GameObject("EscapeKeyListener");
			
			listener = listenerObj.AddComponent<EscapeKeyListener>();
		}
	}
	
	private static void ProcessKeyPress()
	{
		// Make sure we have a listener
		CreateListenerObject();
		
		// Tell the last active handler
		for (int i = handlers.Count - 1; i >= 0; i--)
		{
			EscapeKeyHandler handler = handlers[i];
			
			if (handler != null)
			{
				// End exit if the handler returns true
				if (handler.EscapeKeyPressed() == true) break;
			}
		}
	}
	
	public static void Add(EscapeKeyHandler handler)
	{
		// Make sure we have a listener
		CreateListenerObject();
		
		// Add the listener
		if (!handlers.Contains(handler)) handlers.Add(handler);
	}
	
	public static void Remove(EscapeKeyHandler handler)
	{
		if (handlers.Contains(handler)) handlers.Remove(handler);
	}
	
	// Private
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) == true)
		{
			ProcessKeyPress();
		}
	}
}

// Stand-in for NGUI (EventDelegate): a callback kept in a list, such as a tween's onFinished.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	public void Execute()
	{
		if (callback != null) callback();
	}

	/// <summary>Adds the callback to the list unless it is there already.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate d in list) if (d.callback == callback) return d;
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	/// <summary>Runs every callback in the list; a callback may clear or change the list.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; i < list.Count; )
		{
			EventDelegate d = list[i];
			d.Execute();
			if (i < list.Count && list[i] != d) continue;
			i++;
		}
	}
}

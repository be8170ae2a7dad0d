// Replacement for NGUI (a small working replacement written for this project): callbacks kept in lists.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback callback)
	{
		mCallback = callback;
	}

	public void Execute()
	{
		if (mCallback != null)
		{
			mCallback();
		}
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		// A copy, so a callback may change the list.
		List<EventDelegate> copy = new List<EventDelegate>(list);
		for (int i = 0; i < copy.Count; i++)
		{
			copy[i].Execute();
		}
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null || callback == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].mCallback == callback)
			{
				return;
			}
		}
		list.Add(new EventDelegate(callback));
	}
}

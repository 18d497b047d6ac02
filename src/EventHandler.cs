using System;
using System.Collections.Generic;

/// <summary>
/// Event handler.
/// 1.Manages the events at run time
/// </summary>
public static class EventHandler
{
	private static Dictionary<EEventID, Delegate> eventTable = new Dictionary<EEventID, Delegate>();

	/// <summary>
	/// Adds the listener
	/// </summary>
	/// <param name="eventType">Event type.</param>
	/// <param name="handler">Handler.</param>
	public static void AddListener(EEventID eventType, Callback handler)
	{
		lock (eventTable)
		{
			if (!eventTable.ContainsKey(eventType))
				eventTable.Add(eventType, null);

			// Delegates are combined, so every added handler runs on each trigger. Every handler
			// must be a Callback.
			eventTable[eventType] = (Callback)eventTable[eventType] + handler;
		}

	}

	/// <summary>
	/// Removes the listener.
	/// </summary>
	/// <param name="eventType">Event type.</param>
	/// <param name="handler">Handler.</param>
	public static void RemoveListener(EEventID eventType, Callback handler)
	{

		lock (eventTable)
		{
			if (eventTable.ContainsKey(eventType))
			{
				eventTable[eventType] = (Callback)eventTable[eventType] - handler;
				// The key is dropped once the last handler is removed, so triggering the event
				// then does nothing.
				if (eventTable[eventType] == null)
					eventTable.Remove(eventType);
			}
		}
	}

	/// <summary>
	/// Triggers the event.
	/// </summary>
	/// <param name="eventType">Event type.</param>
	public static void TriggerEvent(EEventID eventType)
	{
		TriggerEvent(eventType, null);
	}

	/// <summary>
	/// Triggers the event.
	/// </summary>
	/// <param name="eventType">Event type.</param>
	/// <param name="arg">Argument if any.</param>
	public static void TriggerEvent(EEventID eventType, object arg)
	{
		Delegate d;
		// Handlers run on the caller's thread without taking the lock.
		if (eventTable.TryGetValue(eventType, out d))
		{
			Callback callback = (Callback)d;
			if (callback != null)
				callback(arg);
		}
	}

	public static void CleanUpTable()
	{
		// This drops every listener for every event.
		eventTable.Clear();
	}
}

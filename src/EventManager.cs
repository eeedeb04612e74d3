using System;
using System.Collections.Generic;

/// <summary>
/// Named events and their listeners. Cleanup drops the listeners of every event not marked
/// permanent, so a scene's listeners do not outlive it.
/// </summary>
public static class EventManager
{
	private static Dictionary<string, Action> eventTable = new Dictionary<string, Action>();
	private static List<string> permanentEvents = new List<string>();

	public static void MarkAsPermanent(string eventType)
	{
		if (!permanentEvents.Contains(eventType))
			permanentEvents.Add(eventType);
	}

	public static void AddListener(string eventType, Action handler)
	{
		Action handlers;
		eventTable.TryGetValue(eventType, out handlers);
		eventTable[eventType] = handlers + handler;
	}

	public static void Broadcast(string eventType)
	{
		Action handlers;
		if (eventTable.TryGetValue(eventType, out handlers) && handlers != null)
			handlers();
	}

	public static void Cleanup()
	{
		foreach (string eventType in new List<string>(eventTable.Keys))
		{
			if (!permanentEvents.Contains(eventType))
				eventTable.Remove(eventType);
		}
	}
}

/*
 * Dispatches a named event to its handlers in registration order, logging every send even when no
 * handler listens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore
{
	/// <summary>
	/// Calls the handlers registered for an event name.
	/// </summary>
	public class EventManager
	{
		Dictionary<string, List<Action<object>>> handlers = new Dictionary<string, List<Action<object>>>();

		public void Register(string name, Action<object> handler)
		{
			if (!handlers.ContainsKey(name)) handlers[name] = new List<Action<object>>();
			handlers[name].Add(handler);
		}

		public void SendEvent(string name, object arg)
		{
			Debug.Log("[Event] " + name + " " + arg);
			if (!handlers.ContainsKey(name)) return;
			// A copy is iterated so a handler may register more handlers for the same name; those
			// first run on the next send.
			foreach (Action<object> handler in handlers[name].ToArray()) handler(arg);
		}
	}
}

// Stand-in for the Android Native plugin's event library (UnionAssets.FLE): named events with listeners of two shapes.
using System.Collections.Generic;

namespace UnionAssets.FLE
{
	/// <summary>
	/// One dispatched event: its name, its data and the object that dispatched it.
	/// </summary>
	public class CEvent
	{
		public string name;
		public object data;
		public object dispatcher;

		public CEvent(string name, object data, object dispatcher)
		{
			this.name = name;
			this.data = data;
			this.dispatcher = dispatcher;
		}
	}

	/// <summary>
	/// Listener lists by event name, shared by EventDispatcher and the ad banner (which is no MonoBehaviour).
	/// </summary>
	internal class EventTable
	{
		Dictionary<string, List<System.Delegate>> listeners = new Dictionary<string, List<System.Delegate>>();

		public void Add(string name, System.Delegate handler)
		{
			List<System.Delegate> list;
			if (!listeners.TryGetValue(name, out list))
				listeners[name] = list = new List<System.Delegate>();
			list.Add(handler);
		}

		public void Remove(string name, System.Delegate handler)
		{
			List<System.Delegate> list;
			if (listeners.TryGetValue(name, out list))
				list.Remove(handler);
		}

		public void Dispatch(string name, object data, object dispatcher)
		{
			List<System.Delegate> list;
			if (!listeners.TryGetValue(name, out list)) return;
			CEvent e = new CEvent(name, data, dispatcher);
			// A copy, so listeners may add or remove listeners while the event runs.
			foreach (System.Delegate d in list.ToArray())
			{
				if (d is System.Action) ((System.Action)d)();
				else ((System.Action<CEvent>)d)(e);
			}
		}
	}

	public class EventDispatcher : UnityEngine.MonoBehaviour
	{
		EventTable listeners = new EventTable();

		public void addEventListener(string eventName, System.Action handler) { listeners.Add(eventName, handler); }
		public void addEventListener(string eventName, System.Action<CEvent> handler) { listeners.Add(eventName, handler); }
		public void removeEventListener(string eventName, System.Action handler) { listeners.Remove(eventName, handler); }
		public void removeEventListener(string eventName, System.Action<CEvent> handler) { listeners.Remove(eventName, handler); }

		public void dispatch(string eventName) { dispatch(eventName, null); }
		public void dispatch(string eventName, object data) { listeners.Dispatch(eventName, data, this); }
	}
}

// Stand-in for UnityEngine.Events: UnityEvent listeners such as Button.onClick; no engine is available here.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}

		/// <summary>
		/// Calls only listeners added in code, while Unity also calls ones set in the Inspector.
		/// </summary>
		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}

		internal UnityEvent Copy()
		{
			UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
			copy.listeners.AddRange(listeners);
			return copy;
		}
	}
}

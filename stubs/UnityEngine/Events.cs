// Part of the plain Unity engine stand-in written for this project: UnityEngine.Events
// (UnityAction, UnityEvent, UnityEvent<T0>). Listeners are the ones added by code (AddListener);
// Invoke calls the listeners present when it starts, in the order they were added.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> m_Calls = new List<UnityAction> ();

		public void AddListener (UnityAction call)
		{
			if (call != null) m_Calls.Add (call);
		}

		public void RemoveAllListeners ()
		{
			m_Calls.Clear ();
		}

		public void Invoke ()
		{
			foreach (UnityAction call in m_Calls.ToArray ()) call ();
		}
	}

	// Abstract in the engine (scripts derive a concrete event type); usable directly here.
	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>> ();

		public void AddListener (UnityAction<T0> call)
		{
			if (call != null) m_Calls.Add (call);
		}

		public void Invoke (T0 arg0)
		{
			foreach (UnityAction<T0> call in m_Calls.ToArray ()) call (arg0);
		}
	}
}

/*
 * Broadcasts one value: on each Dispatch the persistent listeners run first, then the
 * once-listeners, which are dropped right after.
 */
using System;

namespace Assets.Scripts.Signals
{
	public class Signal<T>
	{

		private event Action<T>     Listener     = delegate (T obj1){};
		private event Action<T>     OnceListener = delegate (T obj1){};

		public void AddListener(Action<T> callback) { Listener += callback; }
		public void AddOnce(Action<T> callback)     { OnceListener += callback; }
		public void RemoveListener(Action<T> callback) { Listener -= callback; }

		public void Dispatch(T type1)               
		{
			Listener.Invoke(type1);
			OnceListener.Invoke(type1);
			// Resetting to an empty delegate both clears the once-listeners and keeps Invoke
			// non-null.
			OnceListener = delegate (T obj1){};
		}
	}
}

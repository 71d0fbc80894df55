/*
 * Four-argument signal in which persistent listeners fire on every Dispatch and once-listeners
 * fire on the next Dispatch only.
 */
using System;
namespace Assets.Scripts.Signals
{
	public class Signal<T, U, V, W>
	{
		private event Action<T, U, V, W>    Listener     = delegate (T type1, U type2, V type3, W type4){};
		private event Action<T, U, V, W>    OnceListener = delegate (T type1, U type2, V type3, W type4){};
		
		public void AddListener(Action<T, U, V, W> callback) { Listener += callback; }
		public void AddOnce(Action<T, U, V, W> callback)     { OnceListener += callback; }
		public void RemoveListener(Action<T, U, V, W> callback) { Listener -= callback; }
		
		public void Dispatch(T type1, U type2, V type3, W type4)                          
		{
			Listener.Invoke(type1, type2, type3, type4);
			OnceListener.Invoke(type1, type2, type3, type4);
			// Assigned after both invokes, so once-listeners see the arguments before being
			// discarded; a callback added with AddOnce twice also runs twice.
			OnceListener = delegate (T type1, U type2, V type3, W type4){};
		}
	}
}

/*
 * Three-argument signal; Dispatch passes all arguments to the persistent listeners, then to the
 * once-listeners, then empties the once list.
 */
using System;
namespace Assets.Scripts.Signals
{
	public class Signal<T, U, V>
	{
		private event Action<T, U, V>   Listener     = delegate (T type1, U type2, V type3){};
		private event Action<T, U, V>   OnceListener = delegate (T type1, U type2, V type3){};
		
		public void AddListener(Action<T, U, V> callback) { Listener += callback; }
		public void AddOnce(Action<T, U, V> callback)     { OnceListener += callback; }
		/// <summary>
		/// Removes only from the persistent list; a callback added with AddOnce stays until the
		/// next Dispatch.
		/// </summary>
		public void RemoveListener(Action<T, U, V> callback) { Listener -= callback; }
		
		public void Dispatch(T type1, U type2, V type3)                         
		{
			Listener.Invoke(type1, type2, type3);
			OnceListener.Invoke(type1, type2, type3);
			OnceListener = delegate (T type1, U type2, V type3){};
		}
	}
}

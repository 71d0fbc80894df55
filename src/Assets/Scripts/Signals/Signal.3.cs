/*
 * Same signal for two arguments: AddListener subscribers hear every Dispatch, AddOnce subscribers
 * hear only the next one.
 */
using System;
namespace Assets.Scripts.Signals
{
	public class Signal<T, U>
	{
		/// <summary>
		/// Both events start as empty delegates, so Dispatch with no subscribers calls Invoke
		/// without a null check.
		/// </summary>
		private event Action<T, U> Listener     = delegate (T type1, U type2){};
		private event Action<T, U> OnceListener = delegate (T type1, U type2){};
		
		public void AddListener(Action<T, U> callback) { Listener += callback; }
		public void AddOnce(Action<T, U> callback)     { OnceListener += callback; }
		public void RemoveListener(Action<T, U> callback) { Listener -= callback; }
		
		public void Dispatch(T type1, U type2)                
		{
			Listener.Invoke(type1, type2);
			OnceListener.Invoke(type1, type2);
			OnceListener = delegate (T type1, U type2){};
		}
	}
}

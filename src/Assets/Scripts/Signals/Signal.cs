/*
 * Argument-free signal: persistent listeners fire on each Dispatch, and once-listeners fire on the
 * next Dispatch and are then replaced by an empty delegate.
 */
using System;
namespace Assets.Scripts.Signals
{
	public class Signal
	{
		private event Action        Listener     = delegate (){};
		private event Action        OnceListener = delegate (){};
		
		public void AddListener(Action callback) { Listener += callback; }
		public void AddOnce(Action callback)     { OnceListener += callback; }
		public void RemoveListener(Action callback) { Listener -= callback; }
		
		public void Dispatch()                      
		{
			Listener.Invoke();
			OnceListener.Invoke();
			OnceListener = delegate (){};
		}
	}
}

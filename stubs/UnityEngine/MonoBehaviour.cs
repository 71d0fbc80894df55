// Stand-in for UnityEngine.MonoBehaviour (engine outside code): coroutines and Invoke, run by the
// Engine's frame loop.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine(this, routine);
			Engine.StartCoroutine(coroutine);
			return coroutine;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			var routine = (IEnumerator)Engine.FindMethod(GetType(), methodName, 0).Invoke(this, null);
			return StartCoroutine(routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
			{
				routine.Stop();
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in Engine.coroutines.Where(c => c.owner == this).ToList())
			{
				coroutine.Stop();
			}
		}

		/// <summary>
		/// Here Invoke runs as a coroutine, so StopAllCoroutines also cancels a pending call. In
		/// Unity only CancelInvoke does that.
		/// </summary>
		public void Invoke(string methodName, float time)
		{
			StartCoroutine(InvokeLater(methodName, time));
		}

		IEnumerator InvokeLater(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Engine.Call(this, methodName, null);
		}

		public bool useGUILayout;
	}
}

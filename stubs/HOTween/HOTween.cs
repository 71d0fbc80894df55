// Stand-in for HOTween's HOTween class (outside library): starts tweens and runs them each frame
// from a hidden object kept across scene loads.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		static HOTweenRunner runner;

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			if (runner == null || runner.gameObject == null)
			{
				var holder = new GameObject("HOTween");
				Object.DontDestroyOnLoad(holder);
				runner = holder.AddComponent<HOTweenRunner>();
			}
			var tweener = new Tweener(p_target, p_duration, p_parms);
			runner.tweens.Add(tweener);
			return tweener;
		}
	}

	internal class HOTweenRunner : MonoBehaviour
	{
		internal readonly List<Tweener> tweens = new List<Tweener>();

		void Update()
		{
			foreach (Tweener tweener in tweens.ToArray())
			{
				if (!tweener.Update())
				{
					tweens.Remove(tweener);
				}
			}
		}
	}
}

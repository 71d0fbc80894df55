// Stand-in for DOTween's DOTween class (outside library): the game only initialises it (and runs no
// DOTween tweens), which sets up the library's "[DOTween]" object kept across scene loads.
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		static GameObject holder;

		public static void Init()
		{
			if (holder == null)
			{
				holder = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(holder);
			}
		}
	}
}

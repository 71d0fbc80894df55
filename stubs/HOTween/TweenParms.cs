// Stand-in for HOTween's TweenParms (outside library): the chained settings of one tween.
using System.Collections.Generic;

namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal readonly List<PropParm> props = new List<PropParm>();
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal EaseType easeType = EaseType.Linear;
		internal UpdateType updateType = Holoville.HOTween.UpdateType.Update;

		internal struct PropParm
		{
			public string name;
			public object value;
			public bool relative;
		}

		/// <summary>A field or property of the target, tweened to value, or by value when relative.</summary>
		public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative)
		{
			props.Add(new PropParm { name = p_propName, value = p_endVal, relative = p_isRelative });
			return this;
		}

		/// <summary>-1 loops forever.</summary>
		public TweenParms Loops(int p_loops, LoopType p_loopType)
		{
			loops = p_loops;
			loopType = p_loopType;
			return this;
		}

		public TweenParms Ease(EaseType p_easeType)
		{
			easeType = p_easeType;
			return this;
		}

		public TweenParms UpdateType(UpdateType p_updateType)
		{
			updateType = p_updateType;
			return this;
		}
	}
}

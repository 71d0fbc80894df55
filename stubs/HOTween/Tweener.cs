// Stand-in for HOTween's Tweener (outside library): moves its target's fields or properties
// (float, Vector3, or a Quaternion by euler angles) from their start values over the duration.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener
	{
		readonly object target;
		readonly float duration;
		readonly TweenParms parms;
		readonly List<PropTween> props = new List<PropTween>();
		float elapsed;

		class PropTween
		{
			public FieldInfo member;
			public PropertyInfo accessor;
			public Vector3 start;
			public Vector3 change;

			public Type MemberType
			{
				get { return member != null ? member.FieldType : accessor.PropertyType; }
			}
		}

		internal Tweener(object p_target, float p_duration, TweenParms p_parms)
		{
			target = p_target;
			duration = p_duration;
			parms = p_parms;
			Type type = target.GetType();
			foreach (TweenParms.PropParm parm in parms.props)
			{
				var prop = new PropTween
				{
					member = type.GetField(parm.name, BindingFlags.Instance | BindingFlags.Public),
					accessor = type.GetProperty(parm.name, BindingFlags.Instance | BindingFlags.Public)
				};
				if (prop.member == null && prop.accessor == null)
				{
					Debug.LogWarning("HOTween: " + type.Name + " has no " + parm.name);
					continue;
				}
				prop.start = ToVector(prop.member != null ? prop.member.GetValue(target) : prop.accessor.GetValue(target));
				prop.change = parm.relative ? ToVector(parm.value) : ToVector(parm.value) - prop.start;
				props.Add(prop);
			}
		}

		static Vector3 ToVector(object value)
		{
			if (value is Quaternion)
			{
				return ((Quaternion)value).eulerAngles;
			}
			if (value is Vector3)
			{
				return (Vector3)value;
			}
			return new Vector3(Convert.ToSingle(value), 0f, 0f);
		}

		/// <summary>Advances one frame; false once the tween has ended or its target was destroyed.</summary>
		internal bool Update()
		{
			var unityTarget = target as UnityEngine.Object;
			if (!ReferenceEquals(unityTarget, null) && unityTarget == null)
			{
				return false;
			}
			elapsed += parms.updateType == UpdateType.TimeScaleIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
			int loops = Math.Max(parms.loops, 1);
			bool finished = parms.loops >= 0 && elapsed >= duration * loops;
			int loop = finished ? loops - 1 : duration > 0f ? (int)(elapsed / duration) : 0;
			float t = finished || duration <= 0f ? 1f : elapsed / duration - loop;
			if (parms.loopType == LoopType.Yoyo && loop % 2 == 1)
			{
				t = 1f - t;
			}
			float eased = Ease(parms.easeType, t);
			foreach (PropTween prop in props)
			{
				Vector3 from = parms.loopType == LoopType.Incremental ? prop.start + prop.change * loop : prop.start;
				Vector3 value = from + prop.change * eased;
				Type type = prop.MemberType;
				object set = type == typeof(Quaternion) ? Quaternion.Euler(value) : type == typeof(float) ? (object)value.x : value;
				if (prop.member != null)
				{
					prop.member.SetValue(target, set);
				}
				else
				{
					prop.accessor.SetValue(target, set);
				}
			}
			return !finished;
		}

		static float Ease(EaseType easeType, float t)
		{
			switch (easeType)
			{
				case EaseType.EaseInSine:
					return 1f - (float)Math.Cos(t * Math.PI / 2);
				case EaseType.EaseOutSine:
					return (float)Math.Sin(t * Math.PI / 2);
				case EaseType.EaseInOutSine:
					return (float)(1 - Math.Cos(t * Math.PI)) / 2f;
				// Any other ease type moves linearly in this stub, whereas HOTween applies its own
				// curve for each of its ease types.
				default:
					return t;
			}
		}
	}
}

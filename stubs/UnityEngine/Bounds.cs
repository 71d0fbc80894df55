// Stand-in for UnityEngine.Bounds (engine outside code): the members the game's scripts and the physics stand-in use.
using System;

namespace UnityEngine
{
	/// <summary>An axis-aligned box.</summary>
	[Serializable]
	public struct Bounds
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		/// <summary>
		/// Read-only here, as are extents, size, min and max; Unity's Bounds lets each of them be
		/// set, which moves or resizes the box.
		/// </summary>
		public Vector3 center
		{
			get { return m_Center; }
		}

		public Vector3 extents
		{
			get { return m_Extents; }
		}

		public Vector3 size
		{
			get { return m_Extents * 2f; }
		}

		public Vector3 min
		{
			get { return m_Center - m_Extents; }
		}

		public Vector3 max
		{
			get { return m_Center + m_Extents; }
		}

		/// <summary>
		/// Whether the ray meets the box; distance is how far along the ray it enters, negative
		/// when the ray starts inside.
		/// </summary>
		public bool IntersectRay(Ray ray, out float distance)
		{
			Vector3 lo = min, hi = max, o = ray.origin, d = ray.direction;
			double enter = double.NegativeInfinity, exit = double.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				double oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
				double da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
				double la = axis == 0 ? lo.x : axis == 1 ? lo.y : lo.z;
				double ha = axis == 0 ? hi.x : axis == 1 ? hi.y : hi.z;
				if (da == 0.0)
				{
					if (oa < la || oa > ha)
					{
						distance = 0f;
						return false;
					}
					continue;
				}
				double t1 = (la - oa) / da, t2 = (ha - oa) / da;
				enter = Math.Max(enter, Math.Min(t1, t2));
				exit = Math.Min(exit, Math.Max(t1, t2));
			}
			if (exit < enter || exit < 0.0)
			{
				distance = 0f;
				return false;
			}
			distance = (float)enter;
			return true;
		}

		public static bool operator ==(Bounds lhs, Bounds rhs)
		{
			return lhs.m_Center == rhs.m_Center && lhs.m_Extents == rhs.m_Extents;
		}

		public static bool operator !=(Bounds lhs, Bounds rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			return other is Bounds b && m_Center.Equals(b.m_Center) && m_Extents.Equals(b.m_Extents);
		}

		public override int GetHashCode()
		{
			return m_Center.GetHashCode() ^ (m_Extents.GetHashCode() << 2);
		}

		public override string ToString()
		{
			return string.Format("Center: {0}, Extents: {1}", m_Center, m_Extents);
		}
	}
}

// Stand-in for UnityEngine.Collider, BoxCollider and SphereCollider (engine outside code): the
// enabled and trigger flags, world bounds, and the ray test that Physics.Raycast runs on each.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The world-space box around the collider.</summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		/// <summary>A ray that starts inside the collider does not hit it, as in Unity.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			Vector3 point;
			hitInfo = default(RaycastHit);
			if (!Intersect(ray, out point))
			{
				return false;
			}
			float distance = Vector3.Distance(ray.origin, point);
			if (distance > maxDistance)
			{
				return false;
			}
			hitInfo = new RaycastHit { point = point, distance = distance, collider = this };
			return true;
		}

		internal virtual bool Intersect(Ray ray, out Vector3 point)
		{
			point = Vector3.zero;
			return false;
		}
	}

	/// <summary>A box of the given size around center, in the object's local space.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
				Vector3 max = -min;
				for (int corner = 0; corner < 8; corner++)
				{
					Vector3 local = center + Vector3.Scale(size * 0.5f, new Vector3((corner & 1) == 0 ? -1f : 1f, (corner & 2) == 0 ? -1f : 1f, (corner & 4) == 0 ? -1f : 1f));
					Vector3 world = transform.TransformPoint(local);
					min = new Vector3(Math.Min(min.x, world.x), Math.Min(min.y, world.y), Math.Min(min.z, world.z));
					max = new Vector3(Math.Max(max.x, world.x), Math.Max(max.y, world.y), Math.Max(max.z, world.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		internal override bool Intersect(Ray ray, out Vector3 point)
		{
			Vector3 origin = transform.InverseTransformPoint(ray.origin);
			var localRay = new Ray(origin, transform.InverseTransformPoint(ray.origin + ray.direction) - origin);
			float distance;
			bool hit = new Bounds(center, size).IntersectRay(localRay, out distance) && distance >= 0f;
			point = hit ? transform.TransformPoint(localRay.GetPoint(distance)) : Vector3.zero;
			return hit;
		}
	}

	/// <summary>A sphere around center, its radius scaled by the largest axis of the object's scale.</summary>
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		float WorldRadius
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
			}
		}

		public override Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(center), Vector3.one * (WorldRadius * 2f)); }
		}

		internal override bool Intersect(Ray ray, out Vector3 point)
		{
			float r = WorldRadius;
			Vector3 offset = ray.origin - transform.TransformPoint(center);
			float b = Vector3.Dot(offset, ray.direction);
			float c = offset.sqrMagnitude - r * r;
			float discriminant = b * b - c;
			float distance = -b - (float)Math.Sqrt(Math.Max(discriminant, 0f));
			bool hit = c > 0f && discriminant >= 0f && distance >= 0f;
			point = hit ? ray.GetPoint(distance) : Vector3.zero;
			return hit;
		}
	}
}

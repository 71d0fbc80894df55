// Stand-in for UnityEngine.Physics, RaycastHit and LayerMask (engine outside code): ray casts
// against the enabled colliders of active objects, and the game's layer names.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}
	}

	public struct LayerMask
	{
		// Unity's built-in layers and the ones the game's scripts name.
		static readonly string[] NAMES = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Field", "Level Geometry" };

		public int value;

		public static implicit operator int(LayerMask mask)
		{
			return mask.value;
		}

		public static implicit operator LayerMask(int value)
		{
			return new LayerMask { value = value };
		}

		/// <summary>-1 for a name that is not in the table.</summary>
		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(NAMES, layerName);
		}
	}

	public static class Physics
	{
		/// <summary>Every layer but "Ignore Raycast".</summary>
		public const int DefaultRaycastLayers = ~(1 << 2);

		/// <summary>The nearest hit on an enabled collider of an active object on a layer of the mask.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}

		/// <summary>The hits nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (GameObject gameObject in Engine.SceneObjects())
			{
				if (!gameObject.activeInHierarchy || (layerMask & (1 << gameObject.layer)) == 0)
				{
					continue;
				}
				foreach (Collider collider in gameObject.GetComponents<Collider>())
				{
					RaycastHit hit;
					if (collider.enabled && collider.Raycast(ray, out hit, maxDistance))
					{
						hits.Add(hit);
					}
				}
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}
}

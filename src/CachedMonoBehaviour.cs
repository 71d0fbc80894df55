/*
 * Caches the transform, GameObject and collider once in Awake, with the getters filling any empty
 * cache, so subclasses skip repeated component lookups.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviour that looks its transform, GameObject and collider up once.
/// </summary>
public class CachedMonoBehaviour : MonoBehaviour
{
	Transform cachedTransform;
	GameObject cachedGameObject;
	Collider cachedCollider;

	public new Transform transform
	{
		get { return cachedTransform ?? (cachedTransform = base.transform); }
	}

	public new GameObject gameObject
	{
		get { return cachedGameObject ?? (cachedGameObject = base.gameObject); }
	}

	public Collider collider
	{
		// With no Collider on the object this cache stays null, so every read repeats the lookup.
		get { return cachedCollider ?? (cachedCollider = GetComponent<Collider>()); }
	}

	protected virtual void Awake()
	{
		cachedTransform = base.transform;
		cachedGameObject = base.gameObject;
		cachedCollider = GetComponent<Collider>();
	}
}

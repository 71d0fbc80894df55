/*
 * Component that runs in edit mode too and caches its transform on enable; each Update it records
 * the local position and assigns it back whenever it differs from the last one seen.
 */
using UnityEngine;

/// <summary>
/// base prop.  Caches the transform
/// </summary>
[ExecuteInEditMode]
public class BaseProp : MonoBehaviour
{
	[HideInInspector]
	public Transform cached_transform;
	Vector3			_last_position = Vector3.zero;
	
	public virtual void OnEnable()
	{
		cached_transform = transform;
	}

	
	public void Update()
	{
		var pos = cached_transform.localPosition;
		if( pos == _last_position )
			return;

		_last_position = pos;
		cached_transform.localPosition = pos;
	}
}

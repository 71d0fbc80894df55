// Stand-in for NGUI's NGUITools (outside library): adding children from prefabs, destroying and
// switching objects.
using UnityEngine;

public static class NGUITools
{
	/// <summary>A copy of the prefab (awake at the root), then moved under the parent, at its origin, on its layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var child = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			child.transform.parent = parent.transform;
			child.transform.localPosition = Vector3.zero;
			child.transform.localRotation = Quaternion.identity;
			child.transform.localScale = Vector3.one;
			child.layer = parent.layer;
		}
		return child;
	}

	/// <summary>A GameObject (or a Transform's) leaves its parent at once, so layouts no longer count it, and goes at the end of the frame.</summary>
	public static void Destroy(Object obj)
	{
		GameObject gameObject = obj is Transform ? ((Transform)obj).gameObject : obj as GameObject;
		if (gameObject != null)
		{
			gameObject.transform.parent = null;
			Object.Destroy(gameObject);
		}
		else if (obj != null)
		{
			Object.Destroy(obj);
		}
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}
}

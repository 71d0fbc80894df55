// Stand-in for NGUI's UICamera (outside library): delivers the host's clicks and presses on a UI
// object as OnPress and OnClick messages, and keeps the object under the touch while it lasts.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>The UI object being touched; null when no touch is on the UI.</summary>
	public static GameObject hoveredObject;

	/// <summary>A tap on the object: press, release, then OnClick if it can still be hit.</summary>
	public static void Click(GameObject target)
	{
		if (!CanHit(target))
		{
			return;
		}
		Press(target, true);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		if (CanHit(target))
		{
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		hoveredObject = null;
	}

	/// <summary>A touch going down on the object or coming up from it.</summary>
	public static void Press(GameObject target, bool isDown)
	{
		if (isDown && !CanHit(target))
		{
			return;
		}
		hoveredObject = isDown ? target : null;
		if (target != null)
		{
			target.SendMessage("OnPress", isDown, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>As NGUI's raycast: an active object, whose collider (if it has one) is enabled.</summary>
	static bool CanHit(GameObject target)
	{
		if (target == null || !target.activeInHierarchy)
		{
			return false;
		}
		Collider box = target.GetComponent<Collider>();
		return box == null || box.enabled;
	}
}

using UnityEngine;

/// <summary>
/// The tutorial's pointer at a UI element: it follows the element at the action's offset, turned
/// by the action's angle, until one of the action's close events happens or the element is destroyed.
/// </summary>
public class UITutorialPointer : MonoBehaviour
{
	private ShowUIHelperAction action;

	public void Init(ShowUIHelperAction anAction)
	{
		action = anAction;
		transform.localRotation = Quaternion.Euler(0f, 0f, anAction.pointerAngle);
		gameObject.SetActive(true);
		LateUpdate();
	}

	public void Hide()
	{
		action = null;
		gameObject.SetActive(false);
	}

	private void Awake()
	{
		GameEventManager.onNotify += OnNotify;
	}

	private void OnDestroy()
	{
		GameEventManager.onNotify -= OnNotify;
	}

	private void LateUpdate()
	{
		if (action == null || action.HighlightParent == null)
		{
			Hide();
			return;
		}
		transform.position = action.HighlightParent.position;
		transform.localPosition += (Vector3)(Vector2)action.pointerOffset;
	}

	private void OnNotify(GameEvent aGameEvent)
	{
		if (action != null && (aGameEvent.Equals(action.closeEvent) || action.closeEventList.Contains(aGameEvent)))
		{
			Hide();
		}
	}
}

using System;
using UnityEngine;

/// <summary>
/// A button in the tooltip panel's column. It slides to the place it is sent to, in real time;
/// once hidden it switches itself off when it arrives.
/// </summary>
public class UITooltipButton : MonoBehaviour
{
	/// <summary>
	/// UI units per real second.
	/// </summary>
	public float moveSpeed = 1500f;

	public event Action<UITooltipButton> onClick;

	private Vector3 targetPosition;
	private bool isHiding;

	public void ShowAt(Vector3 aPosition)
	{
		isHiding = false;
		transform.localPosition = aPosition;
		targetPosition = aPosition;
		gameObject.SetActive(true);
		XTDDebug.Log(name + " shown");
	}

	public void MoveTo(Vector3 aPosition)
	{
		targetPosition = aPosition;
	}

	public void Hide()
	{
		isHiding = true;
	}

	private void Update()
	{
		Vector3 offset = targetPosition - transform.localPosition;
		float step = moveSpeed * RealTime.deltaTime;
		if (offset.magnitude > step)
		{
			transform.localPosition += offset.normalized * step;
		}
		else
		{
			transform.localPosition = targetPosition;
			if (isHiding)
			{
				isHiding = false;
				gameObject.SetActive(false);
			}
		}
	}

	private void OnClick()
	{
		if (!isHiding && onClick != null)
		{
			onClick(this);
		}
	}
}

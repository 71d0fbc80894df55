using UnityEngine;

/// <summary>
/// A screen-wide panel that catches all input while it is shown, either until Unblock or for a
/// time in real seconds. It starts hidden in the UIManager prefab.
/// </summary>
public class UIBlockPanel : UIPanelObject
{
	private float unblockTime = float.MaxValue;

	public void Block()
	{
		unblockTime = float.MaxValue;
		Show();
	}

	/// <summary>
	/// A timed block never shortens a block that is already in place.
	/// </summary>
	public void Block(float aTime)
	{
		float endTime = Time.realtimeSinceStartup + aTime;
		if (!IsShown || endTime > unblockTime)
		{
			unblockTime = endTime;
		}
		Show();
	}

	public void Unblock()
	{
		unblockTime = float.MaxValue;
		Hide();
	}

	protected override void Update()
	{
		base.Update();
		if (Time.realtimeSinceStartup >= unblockTime)
		{
			Unblock();
		}
	}
}

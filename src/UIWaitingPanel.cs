using UnityEngine;

/// <summary>
/// Shown above all while UIManager blocks the screen: a spinner turning in real time.
/// </summary>
public class UIWaitingPanel : UIBasePanel
{
	public Transform spinner;
	public float degreesPerSecond = 360.0f;

	public override UIPanelType PanelType
	{
		get { return UIPanelType.UIWaitingPanel; }
	}

	protected override void Update()
	{
		base.Update();
		if (spinner != null)
		{
			spinner.localEulerAngles -= new Vector3(0.0f, 0.0f, degreesPerSecond * RealTime.deltaTime);
		}
	}
}

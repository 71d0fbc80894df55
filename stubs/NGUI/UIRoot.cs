// Stand-in for NGUI's UIRoot (outside library): the root of the UI and the height in virtual pixels
// that the screen shows.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		Flexible,
		Constrained,
		ConstrainedOnMobiles,
	}

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	/// <summary>The manual height when constrained; otherwise the screen height within the limits (a desktop player).</summary>
	public int activeHeight
	{
		get { return scalingStyle == Scaling.Constrained ? manualHeight : Mathf.Clamp(Screen.height, minimumHeight, maximumHeight); }
	}

	/// <summary>Virtual pixels to a screen pixel.</summary>
	public float pixelSizeAdjustment
	{
		get { return (float)activeHeight / Screen.height; }
	}
}

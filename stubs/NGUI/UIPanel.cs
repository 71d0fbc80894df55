// Stand-in for NGUI's UIPanel (outside library): a group of widgets with a draw depth and an alpha.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField]
	float mAlpha = 1f;
	[SerializeField]
	int mDepth;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}
}

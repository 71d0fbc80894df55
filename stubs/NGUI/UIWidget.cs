// Stand-in for NGUI's UIWidget (outside library): a rectangle of the UI with colour, alpha, depth
// and size in virtual pixels; it draws nothing.
using System;
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField]
	protected Color mColor = new Color(1f, 1f, 1f, 1f);
	[SerializeField]
	protected Pivot mPivot = Pivot.Center;
	[SerializeField]
	protected int mWidth = 100;
	[SerializeField]
	protected int mHeight = 100;
	[SerializeField]
	protected int mDepth;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	/// <summary>At least 2, as in NGUI; a label that sizes itself to its text may override it.</summary>
	public int width
	{
		get { return mWidth; }
		set
		{
			mWidth = Math.Max(2, value);
			MarkAsChanged();
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = Math.Max(2, value);
			MarkAsChanged();
		}
	}

	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	public bool hasBoxCollider
	{
		get { return GetComponent<BoxCollider>() != null; }
	}

	protected virtual void MarkAsChanged()
	{
	}
}

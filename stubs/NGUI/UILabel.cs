// Stand-in for NGUI's UILabel (outside library): holds its text, font size, alignment and overflow
// and, having no font, measures text as half the font size a character and the font size a line.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	[SerializeField]
	string mText = "";
	[SerializeField]
	int mFontSize = 16;
	[SerializeField]
	Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField]
	NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			MarkAsChanged();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set
		{
			mFontSize = Mathf.Clamp(value, 0, 256);
			MarkAsChanged();
		}
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set
		{
			mOverflow = value;
			MarkAsChanged();
		}
	}

	public NGUIText.Alignment alignment
	{
		get { return mAlignment; }
		set { mAlignment = value; }
	}

	void Awake()
	{
		MarkAsChanged();
	}

	/// <summary>ResizeFreely fits width and height to the text, ResizeHeight wraps it at the width.</summary>
	protected override void MarkAsChanged()
	{
		float charWidth = Mathf.Max(1f, mFontSize * 0.5f);
		// Colour codes such as [ff0000] and [-] are not shown.
		string[] lines = Regex.Replace(mText, @"\[([0-9a-fA-F]{6}|-)\]", "").Split('\n');
		if (mOverflow == Overflow.ResizeFreely)
		{
			mWidth = Math.Max(2, Mathf.RoundToInt(lines.Max(l => l.Length) * charWidth));
			mHeight = Math.Max(2, lines.Length * mFontSize);
		}
		else if (mOverflow == Overflow.ResizeHeight)
		{
			int perLine = Math.Max(1, (int)(mWidth / charWidth));
			mHeight = Math.Max(2, lines.Sum(l => Math.Max(1, (l.Length + perLine - 1) / perLine)) * mFontSize);
		}
	}
}

// Stand-in for NGUI's UITexture (outside library): a widget showing one texture.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField]
	Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	/// <summary>Sizes the widget to its texture.</summary>
	public void MakePixelPerfect()
	{
		if (mTexture != null)
		{
			width = mTexture.width;
			height = mTexture.height;
		}
	}
}

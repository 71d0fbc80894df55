// Stand-in for NGUI's UISprite (outside library): a widget naming a sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField]
	UIAtlas mAtlas;
	[SerializeField]
	string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

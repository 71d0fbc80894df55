// Stand-in for NGUI's UIFont (outside library): a font that may hand its labels over to a
// replacement font (a reference font).
using UnityEngine;

public class UIFont : MonoBehaviour
{
	[SerializeField]
	UIFont mReplacement;

	/// <summary>A font can't replace itself.</summary>
	public UIFont replacement
	{
		get { return mReplacement; }
		set { mReplacement = value == this ? null : value; }
	}

	/// <summary>Labels draw nothing here, so none has a drawing to rebuild.</summary>
	public void MarkAsChanged()
	{
	}
}

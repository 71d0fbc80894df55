// Stand-in for NGUI's UIAnchor (outside library): only its Side enum is used.
public static class UIAnchor
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}
}

using System;
using UnityEngine;

public static class UIGridExtension
{
	public static float GetOffset(this UIGrid grid, int index, int listCount)
	{
		int maxPerLine = grid.maxPerLine;
		float cellSize = (grid.arrangement != UIGrid.Arrangement.Horizontal) ? grid.cellHeight : grid.cellWidth;
		// Zero per line or one full line gives no shift.
		if (maxPerLine != 0 && maxPerLine < listCount)
		{
			int remaining = listCount - index;
			int parityAdjust = Math.Abs(listCount % 2 - 1);
			bool exceedsLine = listCount > maxPerLine;
			bool beyondFirstLine = index + 1 > maxPerLine;
			bool inLastLine = remaining + parityAdjust < maxPerLine;
			bool shouldOffset = (exceedsLine && beyondFirstLine && inLastLine) || !exceedsLine;
			if (shouldOffset)
			{
				// Shift by half the last line's empty slots: 6 items at 4 per line leave 2 empty,
				// a one-cell shift.
				float emptySlots = (float)(maxPerLine - listCount % maxPerLine) * 0.5f;
				return cellSize * emptySlots;
			}
		}
		return 0f;
	}
}

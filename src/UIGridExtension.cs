using System;
using UnityEngine;

public static class UIGridExtension
{
	public static float GetOffset(this UIGrid grid, int index, int listCount)
	{
		int maxPerLine = grid.maxPerLine;
		float cellSize = (grid.arrangement != UIGrid.Arrangement.Horizontal) ? grid.cellHeight : grid.cellWidth;
		// Zero per line gives no shift.
		if (maxPerLine != 0)
		{
			int remaining = listCount - index;
			bool exceedsLine = listCount > maxPerLine;
			bool beyondFirstLine = index + 1 > maxPerLine;
			bool inLastLine = remaining <= (listCount - 1) % maxPerLine + 1;
			bool shouldOffset = (exceedsLine && beyondFirstLine && inLastLine) || !exceedsLine;
			if (shouldOffset)
			{
				// Shift by half the last line's empty slots: 6 items at 4 per line leave 2 empty,
				// a one-cell shift; a full last line leaves none.
				float emptySlots = (float)((maxPerLine - listCount % maxPerLine) % maxPerLine) * 0.5f;
				return cellSize * emptySlots;
			}
		}
		return 0f;
	}
}

/*
 * Identifies a header level by its first cell index and cell count. EndIndex is inclusive, so
 * start 3 with 4 cells ends at 6, and equality compares both values.
 */
namespace GarmeFen.Resources.CellSets;

public class HeaderLevel
{
	public HeaderLevel(int startIndex, int cellCount)
	{
		StartIndex = startIndex;
		CellCount = cellCount;
	}

	public int StartIndex { get; }

	public int CellCount { get; }

	public int EndIndex => StartIndex + CellCount - 1;

	public override bool Equals(object obj)
	{
		if (obj is HeaderLevel hl)
		{
			return hl.CellCount == CellCount && hl.StartIndex == StartIndex;
		}
		return false;
	}

	public override int GetHashCode() => StartIndex ^ CellCount;

	public override string ToString() => $"[{StartIndex}:{CellCount}]";
}

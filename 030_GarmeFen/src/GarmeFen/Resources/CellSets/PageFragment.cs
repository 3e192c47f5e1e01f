/*
 * One page along an axis, holding its range of cells and the space they use. A page with zero
 * cells reports that it has no cells.
 */
namespace GarmeFen.Resources.CellSets;

using System;

[Serializable]
public class PageFragment
{
	public PageFragment()
	{
	}

	public PageFragment(CellRange cells, float size)
	{
		Cells = cells;
		SpaceUsed = size;
	}

	public CellRange Cells { get; set; }

	public float SpaceUsed { get; set; }

	public bool HasCellIndex(int index) => Cells.Contains(index);

	public bool HasCells => Cells.Count > 0;

	public override string ToString() => $"Cells:{Cells} SpaceUsed={SpaceUsed}";
}

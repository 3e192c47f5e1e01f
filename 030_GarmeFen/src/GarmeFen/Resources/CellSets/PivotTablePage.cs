/*
 * One printed pivot-table page that pairs row and column fragments, both starting empty. It has
 * cells if either side does.
 */
namespace GarmeFen.Resources.CellSets;

public class PivotTablePage
{
	public int Index { get; set; }
	public PageFragment Rows { get; set; } = new PageFragment(new CellRange(), 0);
	public PageFragment Columns { get; set; } = new PageFragment(new CellRange(), 0);
	public bool HasCells => Rows.HasCells || Columns.HasCells;
	public int FootnoteOffset { get; set; }
}

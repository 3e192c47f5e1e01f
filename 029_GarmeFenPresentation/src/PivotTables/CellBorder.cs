/*
 * Mutable holders for one border edge and for a cell's four edges; every edge starts as its own
 * black CellBorder with BorderStyle.None's minimum width.
 */
using GarmeFen.Resources.Themes;

namespace GarmeFen.Presentation.PivotTables;

public sealed class CellBorder
{
    public BorderStyle Style { get; set; }

    public CellColor Color { get; set; } = CellColor.Black;

    public int Width { get; set; } = BorderStyle.None.MinimumBorderWidth();
}

public sealed class CellBorderSet
{
    public CellBorder Left { get; set; } = new CellBorder();

    public CellBorder Right { get; set; } = new CellBorder();

    public CellBorder Top { get; set; } = new CellBorder();

    public CellBorder Bottom { get; set; } = new CellBorder();
}

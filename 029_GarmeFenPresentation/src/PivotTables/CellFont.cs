/*
 * Mutable font settings for a cell; FamilyName is null until set, the rest take defaults.
 */
namespace GarmeFen.Presentation.PivotTables;

public sealed class CellFont
{
    public string FamilyName { get; set; }

    public double Size { get; set; }

    public CellFontStyle Style { get; set; }

    public CellFontWeight Weight { get; set; }

    public CellFontDecoration Decoration { get; set; }
}

using System;
using GarmeFen.Presentation.PivotTables.Styling;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.PivotTables.CellFormatting;

internal class RowHeaderCellFormatter : AxisHeaderCellFormatter
{
    private CellSetSnapshot snapshot;
    private int memberLevel;

    /// <summary>
    /// The row header of a content row: rowIndex (the row's place in the table) picks the primary or
    /// alternate row colour, as for the row's content cells.
    /// </summary>
    public RowHeaderCellFormatter(CellSetSnapshot snapshot, IPivotTableNode item, int horizontalSpan, int verticalSpan, int rowIndex)
        : base(snapshot.ResourceInstance.PivotTableAppearance, item, horizontalSpan, verticalSpan)
    {
        this.snapshot = snapshot;
        memberLevel = rowIndex;
    }

    private int _userIndents;
    /// <summary>
    /// Indents is the item's own indent plus the user indent, which is set only in FormatHeader, so
    /// before formatting it equals Item.Indents.
    /// </summary>
    public override int Indents => Item.Indents + _userIndents;

    public override void FormatHeader(IPivotTableFormatter pivotTableFormatter, CellStyleBuilder styleBuilder)
    {
        base.FormatHeader(pivotTableFormatter, styleBuilder);

        if(IsLeafCell || IsNonMeasureSummaryCell)
        {
            // Only perform the grid row header styling for non-gradient tables.
            // For gradient tables, this formatting would override the gradient formatting.
            if(!pivotTableFormatter.IsMemberLevelGradientEnabled)
            {
                styleBuilder.Set(ContentCellFormatter.GetAlternatePrimaryRowStyles(memberLevel, snapshot, pivotTableFormatter));
            }
        } 
        
        styleBuilder.Set(PivotTableStylesProvider.BaseRowHeaderStyle);

        if(IsEdgeCell)
        {
            RemoveEdgeBorder(styleBuilder);
        }

        styleBuilder.Style.HorizontalAlignment = pivotTableFormatter.RowHeaderTextAlignment;

        if(pivotTableFormatter.IsMemberLevelGradientEnabled)
        {
            // The gradient is derived from the background colour built so far, so it has to follow
            // the style sets above.
            styleBuilder.Style.BackgroundColor = pivotTableFormatter.GetLevelGradientColor(styleBuilder.Style.BackgroundColor, MemberLevel);
        }

        if(IsAggregateCell && IsLeafCell)
        {
            styleBuilder.Set(PivotTableStylesProvider.ParentRowHeaderStyle);
        }

        if(IsSummaryCell && IsSummaryCellStyled)
        {
            styleBuilder.Set(PivotTableStylesProvider.SummaryRowHeaderStyle);
        }

        // User styles should be applied last so that they can authoritatively specify row formatting.
        styleBuilder.Set(GetUserStyles());

        int indents;
        // If the indent style is missing or not an integer, _userIndents keeps its earlier value
        // and is not reset to zero.
        if(int.TryParse(HeaderStyles[StyleProperty.Indents], out indents))
        {
            _userIndents = indents;
        }

        // Only headers spanning one row are centred vertically; taller spans keep whatever
        // alignment the styles gave them.
        if(VerticalSpan == 1)
        {
            styleBuilder.Style.VerticalAlignment = CellVerticalAlignment.Middle;
        }
    }

    private static void RemoveEdgeBorder(CellStyleBuilder styleBuilder)
    {
        styleBuilder.Style.Borders.Bottom = new CellBorder();
    }

    protected override NodeAddress GetNodeAddress()
    {
        return new NodeAddress(Item.Value.Address.Tuple, true);
    }
}

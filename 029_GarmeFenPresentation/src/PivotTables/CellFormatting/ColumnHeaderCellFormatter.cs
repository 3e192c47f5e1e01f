/*
 * Builds the style of a column-axis header cell by applying layers to the builder in a fixed
 * order: base header styles, the column header base style, edge border removal, alignment, an
 * optional level gradient, parent and summary styles, and finally the user's styles.
 */
using GarmeFen.Presentation.PivotTables.Styling;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.PivotTables.CellFormatting
{
	internal class ColumnHeaderCellFormatter : AxisHeaderCellFormatter
	{
		public ColumnHeaderCellFormatter(PivotTableAppearanceSettings pivotTableAppearance, IPivotTableNode item, int horizontalSpan, int verticalSpan)
			: base(pivotTableAppearance, item, horizontalSpan, verticalSpan)
		{
		}

		public override void FormatHeader(IPivotTableFormatter pivotTableFormatter, CellStyleBuilder styleBuilder)
		{
			base.FormatHeader(pivotTableFormatter, styleBuilder);

			styleBuilder.Set(PivotTableStylesProvider.BaseColumnHeaderStyle);

			if (IsEdgeCell)
			{
				RemoveEdgeBorder(styleBuilder);
			}

			styleBuilder.Style.HorizontalAlignment = pivotTableFormatter.ColumnHeaderTextAlignment;

			if (pivotTableFormatter.IsMemberLevelGradientEnabled)
			{
				// This must run after the base column style is set, because the gradient colour is
				// computed from the background that style left and the node's member level.
				styleBuilder.Style.BackgroundColor = pivotTableFormatter.GetLevelGradientColor(styleBuilder.Style.BackgroundColor, MemberLevel);
			}

			if (IsAggregateCell && IsLeafCell)
			{
				// Only aggregate nodes whose descendants are absent or all spacers get the parent
				// style.
				styleBuilder.Set(PivotTableStylesProvider.ParentColumnHeaderStyle);
			}

			if (IsSummaryCell && IsSummaryCellStyled)
			{
				styleBuilder.Set(PivotTableStylesProvider.SummaryColumnHeaderStyle);
			}
			
			styleBuilder.Set(GetUserStyles());
		}

		private static void RemoveEdgeBorder(CellStyleBuilder styleBuilder)
		{
			styleBuilder.Style.Borders.Right = new CellBorder();
		}

		protected override NodeAddress GetNodeAddress()
		{
			return Item.Value.Address;
		}
	}
}

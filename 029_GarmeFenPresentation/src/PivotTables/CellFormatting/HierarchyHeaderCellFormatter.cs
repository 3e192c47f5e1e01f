/*
 * Formats a header cell that names a hierarchy rather than a member. After the base styles it
 * centres the text, applies the column header base style, and then applies the user's styles
 * stored for that hierarchy.
 */
using System;
using GarmeFen.Presentation.PivotTables.Styling;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Presentation.PivotTables.CellFormatting
{
	internal class HierarchyHeaderCellFormatter : HeaderCellFormatter
	{
		private readonly PivotTableAppearanceSettings _pivotTableAppearance;

		public HierarchyHeaderCellFormatter(PivotTableAppearanceSettings pivotTableAppearance,
			IPivotTableNode item, int horizontalSpan, int verticalSpan) : base(item, horizontalSpan, verticalSpan)
		{
			_pivotTableAppearance = pivotTableAppearance ?? throw new ArgumentNullException("pivotTableAppearance");
		}

		public override void FormatHeader(IPivotTableFormatter pivotTableFormatter, CellStyleBuilder styleBuilder)
		{
			base.FormatHeader(pivotTableFormatter, styleBuilder);

			styleBuilder.Style.HorizontalAlignment = CellHorizontalAlignment.Center;

			styleBuilder.Set(PivotTableStylesProvider.BaseColumnHeaderStyle);

			styleBuilder.Set(GetUserStyles());
		}

		private PivotTableStyleDictionary GetUserStyles()
		{
			// User styles are keyed by hierarchy, not by node address as in the axis formatters,
			// so every header cell of one hierarchy shares the same overrides.
			return PivotTableStylesProvider.GetStyles(_pivotTableAppearance.HierarchyHeaderStyles.Get(HierarchyKey));
		}

		private IPelvazoHierarchy HierarchyKey
		{
			// The key is built from the node's hierarchy name.
			get { return PelvazoHierarchy.Key(Item.HierarchyName); }
		}
	}
}

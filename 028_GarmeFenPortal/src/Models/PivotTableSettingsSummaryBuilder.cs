/*
 * Turns a pivot table's appearance settings and its cell set's theme and formatting into a tree of
 * summary nodes for display. Build yields a settings table and a formatting category, whose
 * sections come lazily from PivotTableStyles. Each section is emitted only when it has at least
 * one child. Per-key style dictionaries become property rows through StyleProperties, which hands
 * font and border groups to FontProperties and BorderProperties. Colour references are resolved
 * through a theme manager that is created from the cell set when the Build sequence is enumerated,
 * and number formats go to the injected number format builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models
{
	/// <summary>
	/// Registered with Autofac as a new instance per dependency, exposed only through
	/// IPivotTableSettingsSummaryBuilder.
	/// </summary>
	[InstancePerDependency(As = [typeof (IPivotTableSettingsSummaryBuilder)])]
	public class PivotTableSettingsSummaryBuilder : IPivotTableSettingsSummaryBuilder
	{
		/// <summary>
		/// Used both for the cell set's default number format and for each per-measure format.
		/// </summary>
		private INumberFormatSummaryBuilder numberFormatSummaryBuilder;
		private IThemeManagerFactory themeManagerFactory;

		public PivotTableSettingsSummaryBuilder(
			INumberFormatSummaryBuilder numberFormatSummaryBuilder,
			IThemeManagerFactory themeManagerFactory)
		{
			this.numberFormatSummaryBuilder = numberFormatSummaryBuilder;
			this.themeManagerFactory = themeManagerFactory;
		}

		/// <summary>
		/// As an iterator, nothing runs until the caller enumerates, not even
		/// themeManagerFactory.Create, and each new enumeration creates a fresh theme manager. The
		/// sequence has exactly two nodes: the settings table, then the formatting category.
		/// </summary>
		public IEnumerable<ISummaryNode> Build(PivotTableAppearanceSettings settings, CellSetResource cellSet)
		{
			IThemeManager themeManager = this.themeManagerFactory.Create(cellSet);
			
			yield return new TableNode(BuildSettingsSummary(settings));

			yield return new CategoryNode(PivotTableText.Tooltip_Formatting,
				this.PivotTableStyles(settings, cellSet, themeManager));
		}

		/// <summary>
		/// Rows come in a fixed order. The show-only row comes first and appears only for a
		/// single-axis setting; the freeze panes, hyperlink and page size rows are always present.
		/// </summary>
		private static IEnumerable<PropertyRowNode> BuildSettingsSummary(
			PivotTableAppearanceSettings pivotTableAppearance)
		{
			var displayAxesValue = GetDisplayAxisText(pivotTableAppearance);
			if (displayAxesValue.IsNotEmpty())
				yield return new PropertyRowNode(PivotTableText.Group_ShowOnly, new ValueNode(
					displayAxesValue));

			yield return new PropertyRowNode(PivotTableText.Label_FreezePanes,
				new BooleanNode(pivotTableAppearance.FreezePanes));

			// The setting stores a disable flag, so the row shows its negation. For example,
			// DisableLinkAttributes = false is shown as true.
			yield return new PropertyRowNode(PivotTableText.Label_LinkAttributeHyperlinks,
				new BooleanNode(!pivotTableAppearance.DisableLinkAttributes));

			yield return new PropertyRowNode(PivotTableText.Label_PageColumns,
				new ValueNode(pivotTableAppearance.HorizontalPageSize.ToString()));

			yield return new PropertyRowNode(PivotTableText.Label_PageRows,
				new ValueNode(pivotTableAppearance.VerticalPageSize.ToString()));
		}

		private static String GetDisplayAxisText(PivotTableAppearanceSettings pivotTableAppearance)
		{
			// Only the two single-axis values produce text. Any other value, including showing
			// both axes, returns null, which leaves out the show-only row.
			switch (pivotTableAppearance.DisplayAxes)
			{
				case DisplayAxis.XAxisOnly:
					return PivotTableText.Label_ColumnHeaders;

				case DisplayAxis.YAxisOnly:
					return PivotTableText.Label_RowHeaders;

				default:
					return null;
			}
		}

		/// <summary>
		/// Sections are yielded in a fixed order: table, hierarchy headers, headers, rows and
		/// columns, cells, then number formats. Each is wrapped in a collapsible node and skipped
		/// when it has no children.
		/// </summary>
		private IEnumerable<ISummaryNode> PivotTableStyles(
			PivotTableAppearanceSettings settings,
			CellSetResource cellSet,
			IThemeManager themeManager)
		{
			// TableStyleSummary is lazy, so ToList forces it here so that the count can be checked
			// before the section is emitted.
			List<ISummaryNode> tableStyleNodes = this.TableStyleSummary(cellSet).ToList();
			if (tableStyleNodes != null && tableStyleNodes.Count > 0)
				yield return new BasicCollapsibleNode(CellSetText.Label_Table, tableStyleNodes);

			IReadOnlyList<ISummaryNode> hierarchyHeaderNodes =
				HierarchyHeaderStyleSummary(settings, cellSet, themeManager);
			if (hierarchyHeaderNodes != null && hierarchyHeaderNodes.Count > 0)
				yield return new BasicCollapsibleNode(PivotTableText.Formatting_Hierarchy,
					hierarchyHeaderNodes);

			IReadOnlyList<ISummaryNode> headerNodes = HeaderStyleSummary(settings, cellSet, themeManager);
			if (headerNodes != null && headerNodes.Count > 0)
				yield return new BasicCollapsibleNode(PivotTableText.Formatting_Headers, headerNodes);

			IReadOnlyList<ISummaryNode> rowAndColumnNodes = RowAndColumnStyleSummary(settings, cellSet, themeManager);
			if (rowAndColumnNodes != null && rowAndColumnNodes.Count > 0)
				yield return new BasicCollapsibleNode(PivotTableText.Formatting_RowsAndColumns, rowAndColumnNodes);

			IReadOnlyList<ISummaryNode> cellNodes = CellStyleSummary(settings, cellSet, themeManager);
			if (cellNodes != null && cellNodes.Count > 0)
				yield return new BasicCollapsibleNode(PivotTableText.Formatting_Cells, cellNodes);
			
			IReadOnlyList<ISummaryNode> numberFormatNodes = this.NumberFormatSummary(cellSet);
			if (numberFormatNodes != null && numberFormatNodes.Count > 0)
				yield return new BasicCollapsibleNode(UserControlText.Label_NumberFormat, numberFormatNodes);
		}

		/// <summary>
		/// Builds a table border row from up to three theme components, followed by the nodes for
		/// the cell set's default number format, if one is set.
		/// </summary>
		private IEnumerable<ISummaryNode> TableStyleSummary(CellSetResource cellSet)
		{
			Theme theme = cellSet.ResourceTheme;
			ICellSetThemeSettings themeSettings = cellSet.CellSetThemeSettings;
			// Each lookup yields zero or one node, and the spreads keep only the components the
			// theme has. If none is found the border row is left out; if only width is found the
			// list is just that node, keyed "width".
			IReadOnlyList<ISummaryNode> tableCssProperties =
			[
				..theme.GetComponent(themeSettings.TableBorderColorKey).Maybe(color => new ValueNode(color){Key="color"}),
				..theme.GetComponent(themeSettings.TableBorderWidthKey).Maybe(width => new ValueNode(width){Key="width"}),
				..theme.GetComponent(themeSettings.TableBorderStyleKey).Maybe(style => new ValueNode(style){Key="style"})
			];

			if (tableCssProperties.Any())
				yield return new TableNode(new PropertyRowNode(UserControlText.Label_TableBorder,
					new InlineListNode(true, tableCssProperties)));

			if (cellSet.DefaultNumberFormat != null)
				foreach (ISummaryNode node in this.numberFormatSummaryBuilder.BuildTable(cellSet.DefaultNumberFormat))
					yield return node;
		}

		/// <summary>
		/// One keyed collapsible node per hierarchy entry, captioned by the cell set's hierarchy
		/// name. Its body is the single style table built from that entry's style dictionary.
		/// </summary>
		private static IReadOnlyList<ISummaryNode> HierarchyHeaderStyleSummary(
			PivotTableAppearanceSettings settings,
			CellSetResource cellSet,
			IThemeManager themeManager)
		{
			return settings.HierarchyHeaderStyles
				.Select(kvp => new KeyedCollapsibleNode(kvp.Key, cellSet.HierarchyName(kvp.Key),
					CellStyleSummary(kvp.Value, themeManager)))
				.ToList();
		}

		/// <summary>
		/// Like the hierarchy version, but the caption comes from the tuple held in each header
		/// key.
		/// </summary>
		private static IReadOnlyList<ISummaryNode> HeaderStyleSummary(PivotTableAppearanceSettings settings,
			CellSetResource cellSet,
			IThemeManager themeManager)
		{
			return settings.HeaderStyles
				.Select(kvp => new KeyedCollapsibleNode(kvp.Key, cellSet.TupleCaption(kvp.Key.Tuple),
					CellStyleSummary(kvp.Value, themeManager)))
				.ToList();
		}

		/// <summary>
		/// Row and column entries are captioned by address, the same way as the cell styles below.
		/// </summary>
		private static IReadOnlyList<ISummaryNode> RowAndColumnStyleSummary(
			PivotTableAppearanceSettings settings,
			CellSetResource cellSet,
			IThemeManager themeManager)
		{
			return settings.RowAndColumnStyles
				.Select(kvp => new KeyedCollapsibleNode(kvp.Key, cellSet.AddressCaption(kvp.Key),
					CellStyleSummary(kvp.Value, themeManager)))
				.ToList();
		}

		private static IReadOnlyList<ISummaryNode> CellStyleSummary(
			PivotTableAppearanceSettings settings,
			CellSetResource cellSet,
			IThemeManager themeManager)
		{
			return settings.CellStyles
				.Select(kvp => new KeyedCollapsibleNode(kvp.Key, cellSet.AddressCaption(kvp.Key),
					CellStyleSummary(kvp.Value, themeManager)))
				.ToList();
		}

		/// <summary>
		/// One collapsible node per measure, captioned by the key's tuple caption, with the body
		/// built by the number format builder from that measure's format.
		/// </summary>
		private IReadOnlyList<ISummaryNode> NumberFormatSummary(CellSetResource cellSet)
		{
			return cellSet.MeasureFormatting
				.Select(kvp => new KeyedCollapsibleNode(kvp.Key, cellSet.TupleCaption(kvp.Key),
					this.numberFormatSummaryBuilder.BuildTable(kvp.Value)))
				.ToList();
		}

		/// <summary>
		/// Always returns exactly one table, so every keyed style node has a child even when the
		/// dictionary yields no rows.
		/// </summary>
		private static IReadOnlyList<TableNode> CellStyleSummary(
			SerializableDictionary<StyleProperty, String> cellStyles,
			IThemeManager themeManager)
		{
			return new[] { new TableNode(StyleProperties(cellStyles, themeManager)) };
		}

		/// <summary>
		/// Rows follow this fixed order whatever order the dictionary holds. A simple property
		/// produces a row only when its lookup is non-null.
		/// </summary>
		private static IEnumerable<PropertyRowNode> StyleProperties(
			SerializableDictionary<StyleProperty, String> cellStyles,
			IThemeManager themeManager)
		{
			var width = cellStyles.Get(StyleProperty.Width);
			if (width != null)
				yield return new PropertyRowNode(UserControlText.StyleProperty_Width, new ValueNode(width));

			var height = cellStyles.Get(StyleProperty.Height);
			if (height != null)
				yield return new PropertyRowNode(UserControlText.StyleProperty_Height, new ValueNode(height));

			var maxWidth = cellStyles.Get(StyleProperty.MaxWidth);
			if (maxWidth != null)
				yield return new PropertyRowNode(UserControlText.StyleProperty_MaxWidth, new ValueNode(maxWidth));

			var maxHeight = cellStyles.Get(StyleProperty.MaxHeight);
			if (maxHeight != null)
				yield return new PropertyRowNode(UserControlText.StyleProperty_MaxHeight, new ValueNode(maxHeight));

			var display = cellStyles.Get(StyleProperty.Display);
			if (display != null)
				yield return new PropertyRowNode(UserControlText.StyleProperty_Display, new ValueNode(display));

			// The stored value may be a theme reference. It is resolved as a colour component for
			// the swatch, and the caption is taken from the same unresolved value.
			var backgroundColor = cellStyles.Get(StyleProperty.BackgroundColor);
			if (backgroundColor != null)
				yield return new PropertyRowNode(UserControlText.StyleProperty_BackgroundColor,
					new ColorNode(
						themeManager.ResolveReference(backgroundColor, ComponentType.Color),
						themeManager.GetComponentValueCaption(backgroundColor)));

			// All font properties are combined into one inline row, which is left out when none is
			// set.
			List<ISummaryNode> fontNodes = FontProperties(cellStyles, themeManager).ToList();
			if (fontNodes != null && fontNodes.Count > 0)
				yield return new PropertyRowNode(UserControlText.StyleProperty_Font, new InlineListNode(true, fontNodes));

			var alignment = cellStyles.Get(StyleProperty.Alignment);
			if (alignment != null)
				yield return new PropertyRowNode(UserControlText.StyleProperty_Alignment, new ValueNode(alignment));

			var lineHeight = cellStyles.Get(StyleProperty.LineHeight);
			if (lineHeight != null)
				yield return new PropertyRowNode(UserControlText.StyleProperty_LineHeight, new ValueNode(lineHeight));

			var textIndent = cellStyles.Get(StyleProperty.TextIndent);
			if (textIndent != null)
				yield return new PropertyRowNode(UserControlText.StyleProperty_TextIndent, new ValueNode(textIndent));

			var padding = cellStyles.Get(StyleProperty.PaddingLeft);
			if (padding != null)
				yield return new PropertyRowNode(UserControlText.StyleProperty_Padding, new ValueNode(padding));

			var margin = cellStyles.Get(StyleProperty.Margin);
			if (margin != null)
				yield return new PropertyRowNode(UserControlText.StyleProperty_Margin, new ValueNode(margin));

			// Each border side becomes its own entry in an unordered list whose children are
			// compared individually.
			List<ISummaryNode> borderNodes = BorderProperties(cellStyles).ToList();
			if (borderNodes != null && borderNodes.Count > 0)
				yield return new PropertyRowNode(
					UserControlText.StyleProperty_Border,
					new ListNode(borderNodes, ordered: false, childComparison: CompareChildren.Individually));

			var overflow = cellStyles.Get(StyleProperty.Overflow);
			if (overflow != null)
				yield return new PropertyRowNode(UserControlText.StyleProperty_Overflow, new ValueNode(overflow));
		}

		/// <summary>
		/// Uses TryGetValue rather than a null check, so a key that is present still yields a node
		/// even if its value is null. Every node except the colour is keyed by the enum member's
		/// name, for example "FontSize".
		/// </summary>
		private static IEnumerable<ISummaryNode> FontProperties(
			SerializableDictionary<StyleProperty, String> properties,
			IThemeManager themeManager)
		{
			String value;

			if (properties.TryGetValue(StyleProperty.FontFamily, out value))
				yield return new ValueNode(value) { Key = StyleProperty.FontFamily.ToString() };

			if (properties.TryGetValue(StyleProperty.ForeColor, out value))
				yield return new ColorNode(themeManager.ResolveReference(value, ComponentType.Color),
					themeManager.GetComponentValueCaption(value));

			if (properties.TryGetValue(StyleProperty.FontSize, out value))
				yield return new ValueNode(value) { Key = StyleProperty.FontSize.ToString() };

			if (properties.TryGetValue(StyleProperty.FontWeight, out value))
				yield return new ValueNode(value) { Key = StyleProperty.FontWeight.ToString() };

			if (properties.TryGetValue(StyleProperty.FontStyle, out value))
				yield return new ValueNode(value) { Key = StyleProperty.FontStyle.ToString() };

		}

		/// <summary>
		/// The four sides are checked in top, right, bottom, left order. Each side lists only the
		/// properties that are present, in the order given by ForBorder, and a side with none is
		/// left out.
		/// </summary>
		private static IEnumerable<ISummaryNode> BorderProperties(
			SerializableDictionary<StyleProperty, String> properties)
		{
			List<ISummaryNode> topBorderNodes = ForBorder(BorderDirection.Top)
				.SelectMany(p => PropertyValue(properties, p)).ToList();
			if (topBorderNodes != null && topBorderNodes.Count > 0)
				yield return new PropertyNode(UserControlText.StyleProperty_BorderTop,
					new InlineListNode(true, topBorderNodes));

			List<ISummaryNode> rightBorderNodes = ForBorder(BorderDirection.Right)
				.SelectMany(p => PropertyValue(properties, p)).ToList();
			if (rightBorderNodes != null && rightBorderNodes.Count > 0)
				yield return new PropertyNode(UserControlText.StyleProperty_BorderRight,
					new InlineListNode(true, rightBorderNodes));

			List<ISummaryNode> bottomBorderNodes = ForBorder(BorderDirection.Bottom)
				.SelectMany(p => PropertyValue(properties, p)).ToList();
			if (bottomBorderNodes != null && bottomBorderNodes.Count > 0)
				yield return new PropertyNode(UserControlText.StyleProperty_BorderBottom,
					new InlineListNode(true, bottomBorderNodes));

			List<ISummaryNode> leftBorderNodes = ForBorder(BorderDirection.Left)
				.SelectMany(p => PropertyValue(properties, p)).ToList();
			if (leftBorderNodes != null && leftBorderNodes.Count > 0)
				yield return new PropertyNode(UserControlText.StyleProperty_BorderLeft,
					new InlineListNode(true, leftBorderNodes));
		}

		private enum BorderDirection
		{
			Top,
			Right,
			Bottom,
			Left
		}

		/// <summary>
		/// For each side, returns that side's properties in style, colour, width order. The throw
		/// is reached only for a value outside the four members, such as an integer cast to the
		/// enum.
		/// </summary>
		private static StyleProperty[] ForBorder(BorderDirection direction)
		{
			switch (direction)
			{
				case BorderDirection.Top:
					return new[]
					{
						StyleProperty.BorderTopStyle,
						StyleProperty.BorderTopColor,
						StyleProperty.BorderTopWidth
					};

				case BorderDirection.Right:
					return new[]
					{
						StyleProperty.BorderRightStyle,
						StyleProperty.BorderRightColor,
						StyleProperty.BorderRightWidth
					};

				case BorderDirection.Bottom:
					return new[]
					{
						StyleProperty.BorderBottomStyle,
						StyleProperty.BorderBottomColor,
						StyleProperty.BorderBottomWidth
					};

				case BorderDirection.Left:
					return new[]
					{
						StyleProperty.BorderLeftStyle,
						StyleProperty.BorderLeftColor,
						StyleProperty.BorderLeftWidth
					};
					
				default:
					throw new ArgumentOutOfRangeException("direction", direction, null);
			}
		}

		/// <summary>
		/// GetMaybe is empty when the property is absent, so the SelectMany in BorderProperties
		/// drops it. The node is keyed by the enum name, for example "BorderTopColor". The cast
		/// makes the result Maybe&lt;ISummaryNode&gt; rather than Maybe&lt;ValueNode&gt;.
		/// </summary>
		private static Maybe<ISummaryNode> PropertyValue(
			SerializableDictionary<StyleProperty, String> properties,
			StyleProperty property)
		{
			return properties.GetMaybe(property).Select(value =>
				(ISummaryNode)new ValueNode(value) { Key = property.ToString() });
		}
	}
}

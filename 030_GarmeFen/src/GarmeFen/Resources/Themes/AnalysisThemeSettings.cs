/*
 * Two ICellSetThemeSettings implementations supply the theme component keys a cell set uses for
 * its background, table border and per-side border colors. One points at the pivot table item,
 * formatting and base components, the other at their drill-through counterparts. Keys are returned
 * as System.Enum, the key type the ITheme indexer takes. Each getter returns a fixed key, so the
 * classes hold no state.
 */
using System;

using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes.ThemeComponents;

namespace GarmeFen.Resources.Themes
{
	/// <summary>
	/// Primary background uses the base item color and secondary background uses the alternate-row
	/// color.
	/// </summary>
	public class AnalysisThemeSettings: ICellSetThemeSettings
	{
		public Enum PrimaryBackgroundColorKey
		{
			get { return Resources.Themes.ThemeComponents.Portal.PivotTable.Items.Base.BackgroundColor; }
		}

		public Enum SecondaryBackgroundColorKey
		{
			get { return Resources.Themes.ThemeComponents.Portal.PivotTable.Items.AlternateRow.BackgroundColor; }
		}

		public Enum TableBorderStyleKey
		{
			get { return Resources.Themes.ThemeComponents.Portal.PivotTable.Formatting.TableBorderStyle; }
		}

		public Enum TableBorderWidthKey
		{
			get { return Resources.Themes.ThemeComponents.Portal.PivotTable.Formatting.TableBorderWidth; }
		}

		public Enum TableBorderColorKey
		{
			get { return Resources.Themes.ThemeComponents.Portal.PivotTable.Formatting.TableBorderColor; }
		}

		public Enum TopBorderColorKey
		{
			get { return Resources.Themes.ThemeComponents.Portal.PivotTable.Base.TopBorderColor; }
		}

		public Enum LeftBorderColorKey
		{
			get { return Resources.Themes.ThemeComponents.Portal.PivotTable.Base.LeftBorderColor; }
		}

		/// <summary>
		/// Right and bottom have no keys of their own: right reads the vertical border color and
		/// bottom the horizontal one, while top and left have dedicated keys.
		/// </summary>
		public Enum RightBorderColorKey
		{
			get { return Resources.Themes.ThemeComponents.Portal.PivotTable.Base.VerticalBorderColor; }
		}

		public Enum BottomBorderColorKey
		{
			get { return Resources.Themes.ThemeComponents.Portal.PivotTable.Base.HorizontalBorderColor; }
		}
	}

	/// <summary>
	/// Same key layout as AnalysisThemeSettings, read from the DrillThrough branch. Its secondary
	/// background is an item-level AlternateRowBackgroundColor rather than a separate alternate-row
	/// group.
	/// </summary>
	public class DrillThroughThemeSettings: ICellSetThemeSettings
	{
		public Enum PrimaryBackgroundColorKey
		{
			get { return Resources.Themes.ThemeComponents.Portal.PivotTable.DrillThrough.Items.BackgroundColor; }
		}

		public Enum SecondaryBackgroundColorKey
		{
			get { return Resources.Themes.ThemeComponents.Portal.PivotTable.DrillThrough.Items.AlternateRowBackgroundColor; }
		}

		public Enum TableBorderStyleKey
		{
			get { return Resources.Themes.ThemeComponents.Portal.PivotTable.DrillThrough.Formatting.TableBorderStyle; }
		}

		public Enum TableBorderWidthKey
		{
			get { return Resources.Themes.ThemeComponents.Portal.PivotTable.DrillThrough.Formatting.TableBorderWidth; }
		}

		public Enum TableBorderColorKey
		{
			get { return Resources.Themes.ThemeComponents.Portal.PivotTable.DrillThrough.Formatting.TableBorderColor; }
		}

		public Enum TopBorderColorKey
		{
			get { return Resources.Themes.ThemeComponents.Portal.PivotTable.DrillThrough.Base.TopBorderColor; }
		}

		public Enum LeftBorderColorKey
		{
			get { return Resources.Themes.ThemeComponents.Portal.PivotTable.DrillThrough.Base.LeftBorderColor; }
		}

		/// <summary>
		/// As in the pivot table settings, right and bottom map to the vertical and horizontal
		/// border colors.
		/// </summary>
		public Enum RightBorderColorKey
		{
			get { return Resources.Themes.ThemeComponents.Portal.PivotTable.DrillThrough.Base.VerticalBorderColor; }
		}

		public Enum BottomBorderColorKey
		{
			get { return Resources.Themes.ThemeComponents.Portal.PivotTable.DrillThrough.Base.HorizontalBorderColor; }
		}
	}
}

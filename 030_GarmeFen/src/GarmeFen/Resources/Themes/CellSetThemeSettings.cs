/*
 * Fallback ICellSetThemeSettings in which every key is BaseComponent.Undefined, so it names no
 * pivot table or drill-through component. It has the same shape as the pivot table and
 * drill-through settings.
 */
using System;

using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes.ThemeComponents;

namespace GarmeFen.Resources.Themes
{
	/// <summary>
	/// Stateless; each getter returns the same Undefined key.
	/// </summary>
	public class CellSetThemeSettings: ICellSetThemeSettings
	{
		public Enum PrimaryBackgroundColorKey
		{
			get { return Resources.Themes.ThemeComponents.BaseComponent.Undefined; }
		}

		public Enum SecondaryBackgroundColorKey
		{
			get { return Resources.Themes.ThemeComponents.BaseComponent.Undefined; }
		}

		public Enum TableBorderStyleKey
		{
			get { return Resources.Themes.ThemeComponents.BaseComponent.Undefined; }
		}

		public Enum TableBorderWidthKey
		{
			get { return Resources.Themes.ThemeComponents.BaseComponent.Undefined; }
		}

		public Enum TableBorderColorKey
		{
			get { return Resources.Themes.ThemeComponents.BaseComponent.Undefined; }
		}

		public Enum TopBorderColorKey
		{
			get { return Resources.Themes.ThemeComponents.BaseComponent.Undefined; }
		}

		public Enum LeftBorderColorKey
		{
			get { return Resources.Themes.ThemeComponents.BaseComponent.Undefined; }
		}

		public Enum RightBorderColorKey
		{
			get { return Resources.Themes.ThemeComponents.BaseComponent.Undefined; }
		}

		public Enum BottomBorderColorKey
		{
			get { return Resources.Themes.ThemeComponents.BaseComponent.Undefined; }
		}
	}
}

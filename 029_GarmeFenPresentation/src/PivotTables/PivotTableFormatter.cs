/*
 * Supplies theme-driven pivot-table styling: table border, text alignments for cells and headers,
 * background colors for normal, alternate and drill-through rows, and a per-level color gradient.
 * Theme values are looked up through the theme manager by component key. The four background
 * colors are cached after their first non-null read. The gradient step depends on the deepest
 * member level found across both header trees. That level is computed once, on the first gradient
 * request with a positive level.
 */
using System;
using System.Linq;

using Pelvazo.Attributes;
using GarmeFen.Resources.Themes;

using Pelvazo.Collections.Trees;

using Pelvazo.Colors;
using Pelvazo.Text;

namespace GarmeFen.Presentation.PivotTables {
	public class PivotTableFormatter : IPivotTableFormatter {
		private readonly PivotTableSettings _settings;
		private readonly IThemeManager _themeManager;
		private readonly IPivotTableHeaderTree _columnHeaderTree;
		private readonly IPivotTableHeaderTree _rowHeaderTree;
		/// <summary>
		/// Scans both header trees, so it is deferred until a gradient is actually requested.
		/// </summary>
		private readonly Lazy<int> _maxMemberLevel;

		/// <summary>
		/// Cached on first read; a null theme value is not cached and is looked up again on the
		/// next read.
		/// </summary>
		private string _primaryColor;
		private string _alternateColor;
		private string _drillThroughPrimaryColor;
		private string _drillThroughAlternateColor;

		public PivotTableFormatter( [NotNull] IPivotTableHeaderTree columnHeaderTree, [NotNull] IPivotTableHeaderTree rowHeaderTree, [NotNull] IThemeManager themeManager, PivotTableSettings settings ) {
			if (columnHeaderTree == null) {
				throw new ArgumentNullException( "columnHeaderTree" );
			}

			if (rowHeaderTree == null) {
				throw new ArgumentNullException( "rowHeaderTree" );
			}

			if (themeManager == null) {
				throw new ArgumentNullException( "themeManager" );
			}

			_columnHeaderTree = columnHeaderTree;
			_rowHeaderTree = rowHeaderTree;
			_themeManager = themeManager;

			_settings = settings;

			_maxMemberLevel = new Lazy<int>( GetMaxMemberLevel );
		}

		public bool IsMemberLevelGradientEnabled {
			get { return _settings.IsMemberLevelGradientEnabled(); }
		}
		public CellColor GetLevelGradientColor( CellColor color, int level ) {
			// Level zero or below returns the input color untouched, and the level scan is never
			// triggered.
			if (level <= 0)
				return color;

			// With a deepest level above 8 the step is 80 divided by it, using integer division;
			// otherwise it is 10. For example, a deepest level of 10 gives 8 per level, so level 3
			// contrasts by 24. A deepest level of 12 gives 6. A deepest level of 5 gives 10, so
			// level 5 contrasts by 50.
			int percentage = _maxMemberLevel.Value > 8 ? 80 / _maxMemberLevel.Value : 10;
			
			return CellColor.FromString( System.Drawing.ColorTranslator.ToHtml( color.ToColor().Contrast( percentage * level ) ) );
		}

		public CellBorder TableBorder() {
			// A missing theme value becomes an empty string before conversion.
			return new CellBorder {
				Color = CellColor.FromString( _themeManager[ ThemeComponents.Portal.PivotTable.Formatting.TableBorderColor ] ?? String.Empty ),
				Style = CellStyleBuilder.ConvertToEnum<BorderStyle>( _themeManager[ ThemeComponents.Portal.PivotTable.Formatting.TableBorderStyle ] ?? String.Empty ),
				Width = CellStyleBuilder.ConvertToInt( _themeManager[ ThemeComponents.Portal.PivotTable.Formatting.TableBorderWidth ] ?? String.Empty )
			};
		}

		public CellHorizontalAlignment CellTextAlignment {
			get { return ParseEnumOrDefault<CellHorizontalAlignment>( ThemeComponents.Portal.PivotTable.Base.TextAlign, CellHorizontalAlignment.Right ); }
		}
		public CellHorizontalAlignment ColumnHeaderTextAlignment {
			get { return ParseEnumOrDefault<CellHorizontalAlignment>( ThemeComponents.Portal.PivotTable.Header.Column.TextAlign, CellHorizontalAlignment.Center ); }
		}
		public CellHorizontalAlignment RowHeaderTextAlignment {
			get { return ParseEnumOrDefault<CellHorizontalAlignment>( ThemeComponents.Portal.PivotTable.Header.Row.TextAlign, CellHorizontalAlignment.Center ); }
		}

		private T ParseEnumOrDefault<T>( Enum themeComponent, T defaultValue ) where T : struct {
			var alignment = _themeManager[ themeComponent ];

			// A missing or empty theme value yields the caller's default; for example, body cells
			// default to Right and headers to Center.
			return alignment.IsNotEmpty() ? CellStyleBuilder.ConvertToEnum<T>( alignment ) : defaultValue;
		}

		public string PrimaryColor {
			get { return _primaryColor ?? (_primaryColor = _themeManager[ ThemeComponents.Portal.PivotTable.Items.Base.BackgroundColor ]); }
		}
		public string AlternateColor {
			get { return _alternateColor ?? (_alternateColor = _themeManager[ ThemeComponents.Portal.PivotTable.Items.AlternateRow.BackgroundColor ]); }
		}

		public string DrillThroughPrimaryColor {
			get { return _drillThroughPrimaryColor ?? (_drillThroughPrimaryColor = _themeManager[ ThemeComponents.Portal.PivotTable.DrillThrough.Items.BackgroundColor ]); }
		}
		public string DrillThroughAlternateColor {
			get { return _drillThroughAlternateColor ?? (_drillThroughAlternateColor = _themeManager[ ThemeComponents.Portal.PivotTable.DrillThrough.Items.AlternateRowBackgroundColor ]); }
		}

		private int GetMaxMemberLevel() {
			return _columnHeaderTree.PreOrderTree().Concat( _rowHeaderTree.PreOrderTree() ).Max( x => x.MemberLevel );
		}
	}
}

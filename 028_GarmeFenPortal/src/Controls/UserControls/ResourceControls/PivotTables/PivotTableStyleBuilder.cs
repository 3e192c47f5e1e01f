using System.Globalization;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Text;

using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable;
using ThemeBase = GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable.Base;

using HeaderThemeComponents = GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable.Header;
using System.Web.UI.WebControls;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables
{
    /// <summary>
    /// Pivot table style builder, which lets us create pivot table styles by using IThemeManager to fetch a value, and then overriding it if necessary.
    /// </summary>
    public class PivotTableStyleBuilder
    {
        private PivotTableCssGenerator _styleGenerator;
        private IThemeManager _themeManager;
        private PivotTableAppearanceSettings _pivotTableAppearance;

        /// <summary>
        /// Initializes a new instance of the PivotTableStyleBuilder class.
        /// </summary>
        /// <param name="styleGenerator">The style generator to use.</param>
        /// <param name="themeManager">The theme manager to use.</param>
        /// <param name="pivotTableAppearance">The pivot table appearance to use.</param>
        public PivotTableStyleBuilder(PivotTableCssGenerator styleGenerator, IThemeManager themeManager, PivotTableAppearanceSettings pivotTableAppearance)
        {
            _styleGenerator = styleGenerator;
            _themeManager = themeManager;
            _pivotTableAppearance = pivotTableAppearance;
        }

        /// <summary>
        /// Adjust the row header width to match a section header.
        /// </summary>
        /// <param name="headerAddress">The header to adjust.</param>
        /// <param name="headerSelector">The selector to assign the calculated width to.</param>
        /// <param name="indentPadding">The indent padding of the header.</param>
        /// <param name="sectionHeaderStyles">The styles of the section header to match.</param>
        public void AdjustRowHeaderWidthToMatchSectionHeader(NodeAddress headerAddress, string headerSelector, int indentPadding, SerializableDictionary<StyleProperty, string> sectionHeaderStyles)
        {
            // Width has no fallback, so the section header styles must contain StyleProperty.Width
            // or the indexer fails.
            var sectionHeaderCss = new HeaderCss
            {
                Width = Parse(sectionHeaderStyles[StyleProperty.Width]),
                Padding = SectionHeaderPadding(sectionHeaderStyles),
                BorderWidth = SectionHeaderLeftBorderWidth(sectionHeaderStyles) + SectionHeaderRightBorderWidth(sectionHeaderStyles)
            };

            var rowHeaderCss = new HeaderCss
            {
                Padding = RowHeaderPadding(headerAddress),
                BorderWidth = RowHeaderLeftBorderWidth(headerAddress) + RowHeaderRightBorderWidth(headerAddress)
            };

            // This is how much more horizontal space the row header uses than the section header,
            // outside the content width.
            var deltaPadding = rowHeaderCss.TotalPaddingWithIndent(indentPadding) - sectionHeaderCss.TotalPadding;

            // The row header's content width is shrunk by that difference so both headers end up
            // the same outer width. Width 200, section total 10 and row total 18 give 192px.
            _styleGenerator.AddStyle(headerSelector, StyleProperty.Width, $"{sectionHeaderCss.Width - deltaPadding}px");
        }

        /// <summary>
        /// Lookup order is the explicit style first, then the column header theme, then the header
        /// base theme, then the pivot table base theme. NullIfEmpty lets an empty theme value fall
        /// through to the next one.
        /// </summary>
        private int SectionHeaderPadding(SerializableDictionary<StyleProperty, string> sectionHeaderStyles) => Parse(sectionHeaderStyles.GetOrDefault(StyleProperty.Margin) ?? _themeManager[ThemeComponents.Header.Column.Margin].NullIfEmpty() ?? _themeManager[HeaderThemeComponents.Base.Margin].NullIfEmpty() ?? _themeManager[ThemeBase.Padding]);
        private int SectionHeaderLeftBorderWidth(SerializableDictionary<StyleProperty, string> sectionHeaderStyles) => Parse(sectionHeaderStyles.GetOrDefault(StyleProperty.BorderLeftWidth) ?? _themeManager[ThemeComponents.Header.Column.LeftBorderWidth].NullIfEmpty() ?? _themeManager[ThemeBase.LeftBorderWidth]);
        private int SectionHeaderRightBorderWidth(SerializableDictionary<StyleProperty, string> sectionHeaderStyles) => Parse(sectionHeaderStyles.GetOrDefault(StyleProperty.BorderRightWidth) ?? _themeManager[ThemeComponents.Header.Column.VerticalBorderWidth].NullIfEmpty() ?? _themeManager[ThemeBase.VerticalBorderWidth]);

        /// <summary>
        /// Same fallback chain as the section header, but starting from this header's own style and
        /// the row header theme.
        /// </summary>
        private int RowHeaderPadding(NodeAddress headerAddress) => Parse(HeaderStyle(headerAddress, StyleProperty.Margin) ?? _themeManager[ThemeComponents.Header.Row.Margin].NullIfEmpty() ?? _themeManager[HeaderThemeComponents.Base.Margin].NullIfEmpty() ?? _themeManager[ThemeBase.Padding]);
        private int RowHeaderLeftBorderWidth(NodeAddress headerAddress) => Parse(HeaderStyle(headerAddress, StyleProperty.BorderLeftWidth) ?? _themeManager[ThemeComponents.Header.Row.LeftBorderWidth].NullIfEmpty() ?? _themeManager[ThemeBase.LeftBorderWidth]);
        private int RowHeaderRightBorderWidth(NodeAddress headerAddress) => Parse(HeaderStyle(headerAddress, StyleProperty.BorderRightWidth) ?? _themeManager[ThemeComponents.Header.Row.VerticalBorderWidth].NullIfEmpty() ?? _themeManager[ThemeBase.VerticalBorderWidth]);

        /// <summary>
        /// Unit.Parse accepts values like "4px" or "4". The fraction is truncated, so "1.5px"
        /// becomes 1. An unparsable or null string throws.
        /// </summary>
        private static int Parse(string style) => (int)Unit.Parse(style, CultureInfo.InvariantCulture).Value;

        private string HeaderStyle(NodeAddress headerAddress, StyleProperty styleProperty)
        {
            // Returns null when this header has no style entry, which lets the theme fallbacks
            // apply.
            var headerStyles = _pivotTableAppearance.HeaderStyles.Get(headerAddress);
            return headerStyles?.Get(styleProperty);
        }
    }
}

/*
 * Turns pivot table cell style settings into CSS declarations. A static table, filled once in the
 * static constructor, pairs cell style property paths with CSS property names. GetCssStyles keeps
 * the paths found in a given style dictionary and joins the style values stored under each path
 * into one CSS value.
 */
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Presentation.PivotTables.Styling
{
    public static class PivotTableStyleCssHelper
    {
        private static readonly QualifiedNameDictionary<string> _cssMapping = new QualifiedNameDictionary<string>();

        static PivotTableStyleCssHelper()
        {
            _cssMapping.Add<CellColor, string>(x => x.BackgroundColor, "background-color");
            _cssMapping.Add<string, string>(x => x.Font.FamilyName, "font-family");
            _cssMapping.Add<double, string>(x => x.Font.Size, "font-size");
            _cssMapping.Add<CellFontWeight, string>(x => x.Font.Weight, "font-weight");
            _cssMapping.Add<CellFontStyle, string>(x => x.Font.Style, "font-style");
            _cssMapping.Add<CellColor, string>(x => x.ForeColor, "color");

            _cssMapping.Add<CellBorder, string>(x => x.Borders.Left, "border-left");
            _cssMapping.Add<CellBorder, string>(x => x.Borders.Right, "border-right");
            _cssMapping.Add<CellBorder, string>(x => x.Borders.Top, "border-top");
            _cssMapping.Add<CellBorder, string>(x => x.Borders.Bottom, "border-bottom");

            _cssMapping.Add<CellHorizontalAlignment, string>(x => x.HorizontalAlignment, "text-align");
            _cssMapping.Add<CellVerticalAlignment, string>(x => x.VerticalAlignment, "vertical-align");
            _cssMapping.Add<int, string>(x => x.Padding, "padding");

            _cssMapping.Add<CellFontDecoration, string>(x => x.Font.Decoration, "text-decoration");
        }

        public static IDictionary<string, string> GetCssStyles(PivotTableStyleDictionary source)
        {
            // Each CSS name occurs once in the table, so ToDictionary never meets a duplicate key.
            // Paths missing from source give no entry, so an empty source yields an empty
            // dictionary.
            return _cssMapping
                .Where(x => source.ContainsKeyPart(x.Key))
                .ToDictionary(x => x.Value, x => FormatCssValues(source.GetValues(x.Key)));
        }

        private static string FormatCssValues(IEnumerable<PivotTableStyle> values)
        {
            // Several values under one path become one space-separated CSS value: for example,
            // values 1px and solid give "1px solid".
            return string.Join(" ", values.Select(x => x.Value));
        }
    }
}

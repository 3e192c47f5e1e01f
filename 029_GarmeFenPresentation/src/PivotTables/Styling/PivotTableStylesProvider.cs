/*
 * Builds, once per application domain, a fixed set of pivot table style dictionaries, one for each
 * cell or header kind. Each one pairs cell style properties with properties of style sources
 * reached through s.Portal.PivotTable. GetStyles turns loose property/value pairs into a fresh
 * dictionary. The static constructor fills the StyleProperty lookup first, then declares reusable
 * mappings for text and colour, for all four borders, and for top or bottom borders only, and
 * finally applies them to each style through Map calls. The ten public dictionaries are static
 * readonly references shared by every caller, so changing their contents affects all later
 * readers.
 */
using System.Collections.Generic;

using GarmeFen.Resources;


namespace GarmeFen.Presentation.PivotTables.Styling
{
    public static class PivotTableStylesProvider
    {
        /// <summary>
        /// Lookup from a StyleProperty value to the CellStyle member it sets, used by GetStyles to
        /// turn external keys into selectors. Names need not match: Margin is routed to Padding and
        /// Alignment to HorizontalAlignment.
        /// </summary>
        private static readonly PivotTableStyleDictionary.StylePropertyMapping StylePropertyMapping;

        /// <summary>
        /// Each of these dictionaries is fully built in the static constructor, which runs before
        /// any static member of the class is first used, so readers never see a partly mapped
        /// style.
        /// </summary>
        public static readonly PivotTableStyleDictionary BaseCellStyle;
        public static readonly PivotTableStyleDictionary ParentCellStyle;
        public static readonly PivotTableStyleDictionary SummaryCellStyle;
        public static readonly PivotTableStyleDictionary BaseHeaderStyle;
        public static readonly PivotTableStyleDictionary BaseColumnHeaderStyle;
        public static readonly PivotTableStyleDictionary BaseRowHeaderStyle;
        public static readonly PivotTableStyleDictionary ParentColumnHeaderStyle;
        public static readonly PivotTableStyleDictionary ParentRowHeaderStyle;
        public static readonly PivotTableStyleDictionary SummaryColumnHeaderStyle;
        public static readonly PivotTableStyleDictionary SummaryRowHeaderStyle;

        static PivotTableStylesProvider()
        {
            // Holds twenty-one entries, one per supported StyleProperty; a StyleProperty not
            // listed here cannot be set through GetStyles.
            StylePropertyMapping = new PivotTableStyleDictionary.StylePropertyMapping
            {
                { StyleProperty.FontFamily, x => x.Font.FamilyName },
                { StyleProperty.FontSize, x => x.Font.Size },
                { StyleProperty.FontWeight, x => x.Font.Weight },
                { StyleProperty.FontStyle, x => x.Font.Style },
                { StyleProperty.ForeColor, x => x.ForeColor },
                { StyleProperty.BackgroundColor, x => x.BackgroundColor },
                { StyleProperty.TextDecoration, x => x.Font.Decoration },
                { StyleProperty.BorderTopWidth, x => x.Borders.Top.Width },
                { StyleProperty.BorderLeftWidth, x => x.Borders.Left.Width },
                { StyleProperty.BorderRightWidth, x => x.Borders.Right.Width },
                { StyleProperty.BorderBottomWidth, x => x.Borders.Bottom.Width },
                { StyleProperty.BorderTopColor, x => x.Borders.Top.Color },
                { StyleProperty.BorderLeftColor, x => x.Borders.Left.Color },
                { StyleProperty.BorderRightColor, x => x.Borders.Right.Color },
                { StyleProperty.BorderBottomColor, x => x.Borders.Bottom.Color },
                { StyleProperty.BorderTopStyle, x => x.Borders.Top.Style },
                { StyleProperty.BorderLeftStyle, x => x.Borders.Left.Style },
                { StyleProperty.BorderRightStyle, x => x.Borders.Right.Style },
                { StyleProperty.BorderBottomStyle, x => x.Borders.Bottom.Style },
                { StyleProperty.Margin, x => x.Padding },
                { StyleProperty.Alignment, x => x.HorizontalAlignment }
            };

            // Mapping
            var cellMapping = new PivotTableStyleDictionary.Mapping
            {
                { x => x.BackgroundColor, s => s.BackgroundColor },
                { x => x.Font.FamilyName, s => s.FontFace },
                { x => x.Font.Size, s => s.FontSize },
                { x => x.Font.Weight, s => s.FontWeight },
                { x => x.Font.Style, s => s.FontStyle },
                { x => x.ForeColor, s => s.FontColor }
            };

            // Covers all four sides. The top and left edges take the source's TopBorder* and
            // LeftBorder* values, while the right edge takes its VerticalBorder* values and the
            // bottom edge its HorizontalBorder* values.
            var baseBorderMapping = new PivotTableStyleDictionary.Mapping
            {
                { x => x.Borders.Top.Style, s => s.TopBorderStyle },
                { x => x.Borders.Top.Width, s => s.TopBorderWidth },
                { x => x.Borders.Top.Color, s => s.TopBorderColor },
                { x => x.Borders.Left.Style, s => s.LeftBorderStyle },
                { x => x.Borders.Left.Width, s => s.LeftBorderWidth },
                { x => x.Borders.Left.Color, s => s.LeftBorderColor },
                { x => x.Borders.Right.Style, s => s.VerticalBorderStyle },
                { x => x.Borders.Right.Width, s => s.VerticalBorderWidth },
                { x => x.Borders.Right.Color, s => s.VerticalBorderColor },
                { x => x.Borders.Bottom.Style, s => s.HorizontalBorderStyle },
                { x => x.Borders.Bottom.Width, s => s.HorizontalBorderWidth },
                { x => x.Borders.Bottom.Color, s => s.HorizontalBorderColor }
            };

            // Maps only the top edge, read from the source's BorderTop* members, which are named
            // differently from the TopBorder* members used by baseBorderMapping. Styles built from
            // this and bottomBorderMapping get no left or right border entries from these
            // mappings.
            var topBorderMapping = new PivotTableStyleDictionary.Mapping
            {
                { x => x.Borders.Top.Style, x => x.BorderTopStyle },
                { x => x.Borders.Top.Width, x => x.BorderTopWidth },
                { x => x.Borders.Top.Color, x => x.BorderTopColor }
            };

            var bottomBorderMapping = new PivotTableStyleDictionary.Mapping
            {
                { x => x.Borders.Bottom.Style, x => x.BorderBottomStyle },
                { x => x.Borders.Bottom.Width, x => x.BorderBottomWidth },
                { x => x.Borders.Bottom.Color, x => x.BorderBottomColor }
            };

            // Body cells take text, colours and all four borders from the Base source, with
            // padding fixed at 3px rather than read from a source.
            BaseCellStyle = new PivotTableStyleDictionary();
            BaseCellStyle.Map(s => s.Portal.PivotTable.Base, cellMapping);
            BaseCellStyle.Map(s => s.Portal.PivotTable.Base, baseBorderMapping);
            BaseCellStyle.Add(x => x.Padding, "3px");

            // Parent and summary item cells map only top and bottom borders, so their left and
            // right edges are not set here; padding and alignment come from the source's Margin
            // and TextAlign.
            ParentCellStyle = new PivotTableStyleDictionary();
            ParentCellStyle.Map(s => s.Portal.PivotTable.Items.Parent, cellMapping);
            ParentCellStyle.Map(s => s.Portal.PivotTable.Items.Parent, topBorderMapping);
            ParentCellStyle.Map(s => s.Portal.PivotTable.Items.Parent, bottomBorderMapping);
            ParentCellStyle.Map(s => s.Portal.PivotTable.Items.Parent, new PivotTableStyleDictionary.Mapping
            {
                { x => x.Padding, s => s.Margin },
                { x => x.HorizontalAlignment, s => s.TextAlign }
            });

            SummaryCellStyle = new PivotTableStyleDictionary();
            SummaryCellStyle.Map(s => s.Portal.PivotTable.Items.Summary, cellMapping);
            SummaryCellStyle.Map(s => s.Portal.PivotTable.Items.Summary, topBorderMapping);
            SummaryCellStyle.Map(s => s.Portal.PivotTable.Items.Summary, bottomBorderMapping);
            SummaryCellStyle.Map(s => s.Portal.PivotTable.Items.Summary, new PivotTableStyleDictionary.Mapping
            {
                { x => x.Padding, s => s.Margin },
                { x => x.HorizontalAlignment, s => s.TextAlign }
            });

            // The shared header style maps no borders at all, only text, colours, padding,
            // alignment and decoration.
            BaseHeaderStyle = new PivotTableStyleDictionary();
            BaseHeaderStyle.Map(s => s.Portal.PivotTable.Header.Base, cellMapping);
            BaseHeaderStyle.Map(s => s.Portal.PivotTable.Header.Base, new PivotTableStyleDictionary.Mapping
            {
                { x => x.Padding, s => s.Margin },
                { x => x.HorizontalAlignment, s => s.TextAlign },
                { x => x.Font.Decoration, s => s.TextDecoration }
            });

            // Borders are mapped twice with the same cell properties, first from the table-wide
            // Base source and then from the column header source; how Map treats an already mapped
            // property decides which value wins. Unlike the cell styles, vertical alignment is
            // mapped here too.
            BaseColumnHeaderStyle = new PivotTableStyleDictionary();
            BaseColumnHeaderStyle.Map(s => s.Portal.PivotTable.Base, baseBorderMapping);
            BaseColumnHeaderStyle.Map(s => s.Portal.PivotTable.Header.Column, cellMapping);
            BaseColumnHeaderStyle.Map(s => s.Portal.PivotTable.Header.Column, baseBorderMapping);
            BaseColumnHeaderStyle.Map(s => s.Portal.PivotTable.Header.Column, new PivotTableStyleDictionary.Mapping
            {
                { x => x.Padding, s => s.Margin },
                { x => x.HorizontalAlignment, s => s.TextAlign },
                { x => x.VerticalAlignment, s => s.VerticalAlign },
                { x => x.Font.Decoration, s => s.TextDecoration }
            });

            // Built the same way as the column header, but reading from the row header source.
            BaseRowHeaderStyle = new PivotTableStyleDictionary();
            BaseRowHeaderStyle.Map(s => s.Portal.PivotTable.Base, baseBorderMapping);
            BaseRowHeaderStyle.Map(s => s.Portal.PivotTable.Header.Row, cellMapping);
            BaseRowHeaderStyle.Map(s => s.Portal.PivotTable.Header.Row, baseBorderMapping);
            BaseRowHeaderStyle.Map(s => s.Portal.PivotTable.Header.Row, new PivotTableStyleDictionary.Mapping
            {
                { x => x.Padding, s => s.Margin },
                { x => x.HorizontalAlignment, s => s.TextAlign },
                { x => x.VerticalAlignment, s => s.VerticalAlign },
                { x => x.Font.Decoration, s => s.TextDecoration }
            });

            // Parent and summary headers, for columns and rows alike, follow the parent item cell
            // pattern: text and colours, top and bottom borders, padding and horizontal alignment,
            // each read from its own header source.
            ParentColumnHeaderStyle = new PivotTableStyleDictionary();
            ParentColumnHeaderStyle.Map(s => s.Portal.PivotTable.Header.ParentColumn, cellMapping);
            ParentColumnHeaderStyle.Map(s => s.Portal.PivotTable.Header.ParentColumn, topBorderMapping);
            ParentColumnHeaderStyle.Map(s => s.Portal.PivotTable.Header.ParentColumn, bottomBorderMapping);
            ParentColumnHeaderStyle.Map(s => s.Portal.PivotTable.Header.ParentColumn, new PivotTableStyleDictionary.Mapping
            {
                { x => x.Padding, s => s.Margin },
                { x => x.HorizontalAlignment, s => s.TextAlign }
            });

            ParentRowHeaderStyle = new PivotTableStyleDictionary();
            ParentRowHeaderStyle.Map(s => s.Portal.PivotTable.Header.ParentRow, cellMapping);
            ParentRowHeaderStyle.Map(s => s.Portal.PivotTable.Header.ParentRow, topBorderMapping);
            ParentRowHeaderStyle.Map(s => s.Portal.PivotTable.Header.ParentRow, bottomBorderMapping);
            ParentRowHeaderStyle.Map(s => s.Portal.PivotTable.Header.ParentRow, new PivotTableStyleDictionary.Mapping
            {
                { x => x.Padding, s => s.Margin },
                { x => x.HorizontalAlignment, s => s.TextAlign }
            });

            SummaryColumnHeaderStyle = new PivotTableStyleDictionary();
            SummaryColumnHeaderStyle.Map(s => s.Portal.PivotTable.Header.SummaryColumn, cellMapping);
            SummaryColumnHeaderStyle.Map(s => s.Portal.PivotTable.Header.SummaryColumn, topBorderMapping);
            SummaryColumnHeaderStyle.Map(s => s.Portal.PivotTable.Header.SummaryColumn, bottomBorderMapping);
            SummaryColumnHeaderStyle.Map(s => s.Portal.PivotTable.Header.SummaryColumn, new PivotTableStyleDictionary.Mapping
            {
                { x => x.Padding, s => s.Margin },
                { x => x.HorizontalAlignment, s => s.TextAlign }
            });

            SummaryRowHeaderStyle = new PivotTableStyleDictionary();
            SummaryRowHeaderStyle.Map(s => s.Portal.PivotTable.Header.SummaryRow, cellMapping);
            SummaryRowHeaderStyle.Map(s => s.Portal.PivotTable.Header.SummaryRow, topBorderMapping);
            SummaryRowHeaderStyle.Map(s => s.Portal.PivotTable.Header.SummaryRow, bottomBorderMapping);
            SummaryRowHeaderStyle.Map(s => s.Portal.PivotTable.Header.SummaryRow, new PivotTableStyleDictionary.Mapping
            {
                { x => x.Padding, s => s.Margin },
                { x => x.HorizontalAlignment, s => s.TextAlign }
            });
        }

        /// <summary>
        /// Builds a new dictionary from external property/value pairs and leaves the shared static
        /// styles untouched. A null sequence gives an empty dictionary. For example, the pairs
        /// (FontSize, "12px") and (Margin, "4px") produce entries for Font.Size and Padding that
        /// hold those strings unchanged.
        /// </summary>
        public static PivotTableStyleDictionary GetStyles(IEnumerable<KeyValuePair<StyleProperty, string>> styles)
        {
            var result = new PivotTableStyleDictionary();

            if (styles != null)
            {
                foreach (var style in styles)
                {
                    // Checking first drops pairs whose key has no entry in StylePropertyMapping,
                    // without an error, so they never reach the indexer.
                    if (StylePropertyMapping.ContainsKey(style.Key))
                    {
                        result.Add(StylePropertyMapping[style.Key], style.Value);
                    }
                }
            }

            return result;
        }
    }
}

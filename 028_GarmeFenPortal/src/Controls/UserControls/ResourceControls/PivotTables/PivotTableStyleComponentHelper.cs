/*
 * Maps pivot table selection modes and theme levels to sets of style components, each built from
 * an ordered chain of theme namespaces. A selection mode resolves to a theme level, the theme
 * level picks a namespace chain, and the chain becomes a StyleComponentCollection. That collection
 * is cached in a static dictionary shared by every instance and subclass. Subclasses change the
 * result by overriding BaseComponentNamespace and ColumnHeaderNamespace, which appear as links in
 * the chains. The cache key is made from the resolved namespace strings, so different overrides
 * get separate cache entries.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables
{
    public class PivotTableStyleComponentHelper
    {
        /// <summary>
        /// Only the four All* selection modes map to a theme level, each onto the level of matching
        /// name; any other mode throws InvalidOperationException.
        /// </summary>
        internal StyleComponentCollection GetStyleComponents(NewSelectionMode selectionMode)
        {
            switch (selectionMode)
            {
                case NewSelectionMode.AllHeaders:
                    return GetStyleComponents(ThemeLevel.Headers);
                case NewSelectionMode.AllColumnHeaders:
                    return GetStyleComponents(ThemeLevel.ColumnHeaders);
                case NewSelectionMode.AllRowHeaders:
                    return GetStyleComponents(ThemeLevel.RowHeaders);
                case NewSelectionMode.AllCells:
                    return GetStyleComponents(ThemeLevel.Cells);
            }

            throw new InvalidOperationException("Can't get theme component dictionary for selection mode " + selectionMode + ".");
        }

        internal StyleComponentCollection GetStyleComponents(ThemeLevel themeLevel)
        {
            // Each chain lists namespaces in a fixed order, starting with the level's own
            // namespace and ending with BaseComponentNamespace in every case. For example,
            // SubtotalRowHeaders gives SubtotalRow, SummaryRow, Row, Header.Base and then the base
            // namespace.
            switch (themeLevel)
            {
                case ThemeLevel.Cells:
                    return GetThemeComponentLookup(BaseComponentNamespace);
                // Parent and summary cells put one namespace in front of the base, while subtotal
                // cells also pass through the summary namespace.
                case ThemeLevel.ParentCells:
                    return GetThemeComponentLookup("Portal.PivotTable.Items.Parent", BaseComponentNamespace);
                case ThemeLevel.SummaryCells:
                    return GetThemeComponentLookup("Portal.PivotTable.Items.Summary", BaseComponentNamespace);
                case ThemeLevel.SubtotalCells:
                    return GetThemeComponentLookup("Portal.PivotTable.Items.Subtotal", "Portal.PivotTable.Items.Summary", BaseComponentNamespace);
                case ThemeLevel.Headers:
                    return GetThemeComponentLookup("Portal.PivotTable.Header.Base", BaseComponentNamespace);
                // Column header chains use the overridable ColumnHeaderNamespace, whereas row
                // header chains use only fixed names plus the base.
                case ThemeLevel.ColumnHeaders:
                    return GetThemeComponentLookup(ColumnHeaderNamespace, "Portal.PivotTable.Header.Base", BaseComponentNamespace);
                case ThemeLevel.RowHeaders:
                    return GetThemeComponentLookup("Portal.PivotTable.Header.Row", "Portal.PivotTable.Header.Base", BaseComponentNamespace);
                case ThemeLevel.ParentColumnHeaders:
                    return GetThemeComponentLookup("Portal.PivotTable.Header.ParentColumn", ColumnHeaderNamespace, "Portal.PivotTable.Header.Base", BaseComponentNamespace);
                case ThemeLevel.ParentRowHeaders:
                    return GetThemeComponentLookup("Portal.PivotTable.Header.ParentRow", "Portal.PivotTable.Header.Row", "Portal.PivotTable.Header.Base", BaseComponentNamespace);
                case ThemeLevel.SummaryColumnHeaders:
                    return GetThemeComponentLookup("Portal.PivotTable.Header.SummaryColumn", ColumnHeaderNamespace, "Portal.PivotTable.Header.Base", BaseComponentNamespace);
                case ThemeLevel.SummaryRowHeaders:
                    return GetThemeComponentLookup("Portal.PivotTable.Header.SummaryRow", "Portal.PivotTable.Header.Row", "Portal.PivotTable.Header.Base", BaseComponentNamespace);
                case ThemeLevel.SubtotalColumnHeaders:
                    return GetThemeComponentLookup("Portal.PivotTable.Header.SubtotalColumn", "Portal.PivotTable.Header.SummaryColumn", ColumnHeaderNamespace, "Portal.PivotTable.Header.Base", BaseComponentNamespace);
                case ThemeLevel.SubtotalRowHeaders:
                    return GetThemeComponentLookup("Portal.PivotTable.Header.SubtotalRow", "Portal.PivotTable.Header.SummaryRow", "Portal.PivotTable.Header.Row", "Portal.PivotTable.Header.Base", BaseComponentNamespace);
                // Levels not listed above throw ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException("themeLevel");
            }
        }

        /// <summary>
        /// Because the dictionary is static, the cache is shared across all instances and
        /// subclasses for the life of the process, and entries are never removed.
        /// </summary>
        static readonly ConcurrentDictionary<string, StyleComponentCollection> ThemeComponentLookups = new ConcurrentDictionary<string, StyleComponentCollection>();
        /// <summary>
        /// Overridable link that appears in every column header chain, after any parent, summary or
        /// subtotal column namespace.
        /// </summary>
        protected virtual string ColumnHeaderNamespace
        {
            get { return "Portal.PivotTable.Header.Column"; }
        }

        static StyleComponentCollection GetThemeComponentLookup(params string[] componentNamespaces)
        {
            // Namespaces are joined with "|" to form the key, so the same chain in the same order
            // reuses one collection; for example, ThemeLevel.Cells on this class uses the key
            // "Portal.PivotTable.Base". Under concurrent first calls, GetOrAdd may run the factory
            // more than once but keeps a single stored value.
            return ThemeComponentLookups.GetOrAdd(string.Join("|", componentNamespaces),
                                                  _ => BuildThemeComponentLookup(componentNamespaces));
        }

        /// <summary>
        /// Every chain gets the same fixed list of style properties, each tied to the whole chain
        /// and to one or more component names.
        /// </summary>
        private static StyleComponentCollection BuildThemeComponentLookup(IReadOnlyCollection<string> componentNamespaces)
        {
            // Top and bottom border width, color and style take two component names each, while
            // left and right take one. The right side reads the Vertical* names, and the bottom
            // side also lists the Horizontal* names.
            return new StyleComponentCollection
                       {
                           new StyleComponent(StyleProperty.FontFamily,
                                              componentNamespaces, "FontFace"),
                           new StyleComponent(StyleProperty.FontSize, 
                                              componentNamespaces, "FontSize"),
                           new StyleComponent(StyleProperty.FontWeight, 
                                              componentNamespaces, "FontWeight"),
                           new StyleComponent(StyleProperty.FontStyle, 
                                              componentNamespaces, "FontStyle"),
                           new StyleComponent(StyleProperty.ForeColor, 
                                              componentNamespaces, "FontColor"),
                           new StyleComponent(StyleProperty.BackgroundColor, 
                                              componentNamespaces, "BackgroundColor"),
                           new StyleComponent(StyleProperty.TextDecoration, 
                                              componentNamespaces, "TextDecoration"),
                           new StyleComponent(StyleProperty.BorderTopWidth, 
                                              componentNamespaces, 
                                              "BorderTopWidth", 
                                              "TopBorderWidth"),
                           new StyleComponent(StyleProperty.BorderLeftWidth, 
                                              componentNamespaces, 
                                              "LeftBorderWidth"),
                           new StyleComponent(StyleProperty.BorderRightWidth, 
                                              componentNamespaces, 
                                              "VerticalBorderWidth"),
                           new StyleComponent(StyleProperty.BorderBottomWidth, 
                                              componentNamespaces, 
                                              "BorderBottomWidth",
                                              "HorizontalBorderWidth"),
                           new StyleComponent(StyleProperty.BorderTopColor,
                                              componentNamespaces,
                                              "BorderTopColor",
                                              "TopBorderColor"),
                           new StyleComponent(StyleProperty.BorderLeftColor, 
                                              componentNamespaces, 
                                              "LeftBorderColor"),
                           new StyleComponent(StyleProperty.BorderRightColor, 
                                              componentNamespaces, 
                                              "VerticalBorderColor"),
                           new StyleComponent(StyleProperty.BorderBottomColor, 
                                              componentNamespaces, 
                                              "BorderBottomColor",
                                              "HorizontalBorderColor"),
                           new StyleComponent(StyleProperty.BorderTopStyle, 
                                              componentNamespaces,
                                              "BorderTopStyle",
                                              "TopBorderStyle"),
                           new StyleComponent(StyleProperty.BorderLeftStyle, 
                                              componentNamespaces, 
                                              "LeftBorderStyle"),
                           new StyleComponent(StyleProperty.BorderRightStyle, 
                                              componentNamespaces, 
                                              "VerticalBorderStyle"),
                           new StyleComponent(StyleProperty.BorderBottomStyle, 
                                              componentNamespaces, 
                                              "BorderBottomStyle",
                                              "HorizontalBorderStyle"),
                           new StyleComponent(StyleProperty.Margin, 
                                              componentNamespaces, 
                                              "Margin"),
                           new StyleComponent(StyleProperty.Alignment, 
                                              componentNamespaces, 
                                              "TextAlign"),
                       };
        }

        /// <summary>
        /// Overridable last link of every chain, which DrillThroughPivotTableStyleComponentHelper
        /// replaces with its own base namespace.
        /// </summary>
        protected virtual string BaseComponentNamespace
        {
            get { return "Portal.PivotTable.Base"; }
        }
    }
}

/*
 * Rebuilds a domain cell set resource from its serialized record. WithCellSetDomainProperties is
 * the entry point. It resolves a cube definition from the domain's connection. It then copies the
 * title, the column and row positioning trees, sort orders, renames, annotations, palette, table,
 * chart, map, selection and print settings. Last, it calls ApplyDomainStyling, which clears the
 * per-item style collections and replays every serialized Styling entry into theme keys or keyed
 * style maps. Members and tuples are resolved against domain.Query and the cube definition, so
 * Connection and Query must already be set on the domain. The small To... helpers turn stored
 * booleans, enums, flag sets and line styles into the string, list and flag forms that
 * WithCellSetSerializationProperties reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.SerializationModels;
using GarmeFen.Core.Settings;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.CellSets.SerializationModel;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.RichTextObjects;
using GarmeFen.Resources.RichTextObjects.SerializationModel;
using GarmeFen.Resources.Shapes;
using GarmeFen.Resources.Themes;
using GarmeFen.Resources.Themes.ThemeComponents;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using Portal = GarmeFen.Resources.Themes.ThemeComponents.Portal;
using Pelvazo.CubeModel;
using Pelvazo.Text;
using Pelvazo.Text.Xml;
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.XpressionGrid;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.CellSets.SerializationModel
{
    internal static partial class CellSetResourceConversion
    {
        /// <summary>
        /// Mutates the given domain object in place and returns that same instance so calls can be
        /// chained. Throughout, index 0 of Positioning and OrderBy means columns and index 1 means
        /// rows, which is the order the serializing side reads them back with ElementAtOrDefault(0)
        /// and (1).
        /// </summary>
        public static T WithCellSetDomainProperties<T>(this T domain, CellSetResource serialized, CubeConnectionConverter cubeConnectionConverter)
        where T : GarmeFen.Resources.CellSets.CellSetResource
        {
            // The definition is looked up once and passed to every member, hierarchy, tuple and
            // cell-address lookup below, so all of them resolve against the same cube.
            var cubeDef = cubeConnectionConverter.GetCubeDefinition(domain.Connection);
            // The title is always stored as an embedded reference. The serializing side writes an
            // empty RichText when the domain has no title, so a title object is always present to
            // convert.
            domain.Title = new ResourceReference<RichTextObject>(serialized.Title.ToDomainRichTextObject(), ResourceReferenceType.Embedded);
            // Positioning is initialised with exactly two trees, columns first and rows second.
            domain.Positioning.Init(new[]
            {
                serialized.ReorderedColumns.ToDomainPositions(domain.Query, cubeDef),
                serialized.ReorderedRows.ToDomainPositions(domain.Query, cubeDef)
            });
            // Each ordering entry pairs a tuple with true for ascending and false for descending,
            // one list per axis in the same column/row order as Positioning.
            domain.OrderBy.Init(new[]
            {
                serialized.SortedColumns.ToDomainOrdering(domain.Query, cubeDef),
                serialized.SortedRows.ToDomainOrdering(domain.Query, cubeDef)
            });
            // Stored member properties are grouped by hierarchy unique name. Flattening resolves
            // each (hierarchy, property name) pair through the cube definition into a single list.
            domain.PivotTableAppearance.MemberProperties.Init(serialized.MemberProperties.SelectMany(h => h.Value.Select(p => cubeDef.GetMemberProperty(h.Key, p))));
            // ToDictionary throws if two stored keys resolve to equal domain members. The same
            // holds for the hierarchy renames and cell annotations below. Each caption and its
            // translations become one localizable string.
            domain.MemberRenames.Init(serialized.RenamedMembers.ToDictionary(m => m.Key.ToDomainMember(domain.Query, cubeDef), m => TranslationsConverter.ToLocalizableString(m.Value.Caption, m.Value.CaptionTranslations)));
            domain.HierarchyRenames.Init(serialized.RenamedHierarchyHeaders.ToDictionary(h => cubeDef.GetHierarchy(h.Key), h => TranslationsConverter.ToLocalizableString(h.Value.Caption, h.Value.CaptionTranslations)));
            domain.CellAnnotations.Init(serialized.CellAnnotations.ToDictionary(a => a.Cell.ToDomainCellAddress(domain.Query, cubeDef), a => TranslationsConverter.ToLocalizableString(a.Text, a.TextTranslations)));
            domain.DisplayPivotTable = serialized.DisplayTable;
            domain.DisplayChart = serialized.DisplayChart;
            // Palette positions 0 to 5 feed Accent1 to Accent6. ElementAtOrDefault returns the
            // default value past the end of the list, so a four-colour palette leaves Accent5 and
            // Accent6 at the default.
            domain.ResourceTheme[ThemeComponents.BaseComponent.Accent1] = serialized.Palette.Colors.ElementAtOrDefault(0);
            domain.ResourceTheme[ThemeComponents.BaseComponent.Accent2] = serialized.Palette.Colors.ElementAtOrDefault(1);
            domain.ResourceTheme[ThemeComponents.BaseComponent.Accent3] = serialized.Palette.Colors.ElementAtOrDefault(2);
            domain.ResourceTheme[ThemeComponents.BaseComponent.Accent4] = serialized.Palette.Colors.ElementAtOrDefault(3);
            domain.ResourceTheme[ThemeComponents.BaseComponent.Accent5] = serialized.Palette.Colors.ElementAtOrDefault(4);
            domain.ResourceTheme[ThemeComponents.BaseComponent.Accent6] = serialized.Palette.Colors.ElementAtOrDefault(5);
            domain.PivotTableAppearance.FreezePanes = serialized.Table.FreezePanes;
            domain.PivotTableAppearance.HorizontalPageSize = serialized.Table.ColumnsPerPage;
            domain.PivotTableAppearance.VerticalPageSize = serialized.Table.RowsPerPage;
            domain.PivotTableAppearance.DisplayAxes = serialized.Table.DisplayAxes;
            domain.PivotTableAppearance.DisableLinkAttributes = serialized.Table.DisableLinkAttributes;
            // The flag is stored in the theme as the text of bool.ToString, for example "True".
            // TableAppearance reads it back with bool.TryParse, which accepts that text.
            domain.ResourceTheme[ThemeComponents.Portal.PivotTable.Formatting.MemberLevelGradient] = serialized.Table.MemberGradient.ToString();
            domain.ChartAppearance.ChartType = serialized.Chart.ChartType;
            domain.ChartAppearance.Title = TranslationsConverter.ToLocalizableString(serialized.Chart.Title, serialized.Chart.TitleTranslations);
            domain.ChartAppearance.LegendTitle = TranslationsConverter.ToLocalizableString(serialized.Chart.Legend.Title, serialized.Chart.Legend.TitleTranslations);
            domain.ChartAppearance.Width = serialized.Chart.Width;
            domain.ChartAppearance.Height = serialized.Chart.Height;
            domain.ChartAppearance.MinWidth = serialized.Chart.MinWidth;
            domain.ChartAppearance.MinHeight = serialized.Chart.MinHeight;
            domain.ChartAppearance.Color = serialized.Chart.SingleColor;
            // Waterfall colours missing from the stored form fall back to the defaults, because only
            // waterfall chart types write them.
            domain.ChartAppearance.IncreaseColor = serialized.Chart.IncreaseColor ?? ChartAppearanceSettings.DefaultIncreaseColor;
            domain.ChartAppearance.DecreaseColor = serialized.Chart.DecreaseColor ?? ChartAppearanceSettings.DefaultDecreaseColor;
            domain.ChartAppearance.TotalColor = serialized.Chart.TotalColor ?? ChartAppearanceSettings.DefaultTotalColor;
            domain.ChartAppearance.Transparent = serialized.Chart.Transparency;
            domain.ChartAppearance.Size = serialized.Chart.MarkerSize;
            domain.ChartAppearance.LineStyle = serialized.Chart.LineStyle.ToDomainLineStyle();
            domain.ChartAppearance.MarkerType = serialized.Chart.MarkerType;
            domain.ChartAppearance.UsePivotTableFormatting = serialized.Chart.UseTableFormatting;
            domain.ChartAppearance.LabelOptions = serialized.Chart.Labels.Show.ToDomainLabelOptions();
            domain.ChartAppearance.LabelColor = serialized.Chart.Labels.Color;
            domain.ChartAppearance.UseChartColor = serialized.Chart.Labels.UseSeriesColor;
            domain.ChartAppearance.LabelsOutsidePie = serialized.Chart.Labels.PieLabelsOnOutside;
            domain.ChartAppearance.ShowTotalLabel = serialized.Chart.Labels.DonutTotal;
            // Columns sets only IsRepeatX, Rows only IsRepeatY, Both sets the two, and None sets
            // neither.
            domain.ChartAppearance.IsRepeatX = serialized.Chart.SmallMultiples is SmallMultiples.Columns or SmallMultiples.Both;
            domain.ChartAppearance.IsRepeatY = serialized.Chart.SmallMultiples is SmallMultiples.Rows or SmallMultiples.Both;
            // The fixed count is kept only for a single direction. With Both or None, both counts
            // are null. For example, Columns with count 3 gives MultiChartColumnCount 3 and
            // MultiChartRowCount null.
            domain.ChartAppearance.MultiChartColumnCount = serialized.Chart.SmallMultiples == SmallMultiples.Columns ? serialized.Chart.SmallMultiplesFixedCount : null;
            domain.ChartAppearance.MultiChartRowCount = serialized.Chart.SmallMultiples == SmallMultiples.Rows ? serialized.Chart.SmallMultiplesFixedCount : null;
            // The legend position is kept in the theme as its enum name. The chart appearance
            // writer parses it back ignoring case and falls back to RightTop.
            domain.ResourceTheme[ThemeComponents.Portal.Chart.LegendPlacement] = serialized.Chart.Legend.Position.ToString();
            // The X and Y groups are built by the same helper. Each gets its own primary axis id
            // and a factory for its own group type.
            domain.ChartAppearance.XAxes = serialized.Chart.XAxis.ToDomainAxisGroup(XChartAxisGroup.PrimaryXAxisId, a => new XChartAxisGroup(a));
            domain.ChartAppearance.YAxes = serialized.Chart.YAxis.ToDomainAxisGroup(YChartAxisGroup.PrimaryYAxisId, a => new YChartAxisGroup(a));
            // This is a reverse lookup by value. When no entry matches, FirstOrDefault yields the
            // default pair, whose Key is Guid.Empty, and the next line then falls back to the
            // default map theme's id.
            var mapTheme = MapThemes.FirstOrDefault(t => t.Value == serialized.Chart.Map.Theme).Key;
            domain.ChartAppearance.MapAppearance.ThemeId = mapTheme == Guid.Empty ? GarmeFen.Core.Settings.MapTheme.Default.Id : mapTheme;
            domain.ChartAppearance.MapAppearance.ShowTiles = serialized.Chart.Map.ShowTiles;
            domain.ChartAppearance.MapAppearance.ShowMissing = serialized.Chart.Map.ShowMissing;
            domain.ChartAppearance.MapAppearance.IsAutoZoom = serialized.Chart.Map.AutoZoom;
            domain.ChartAppearance.MapAppearance.AllowViewerZoom = serialized.Chart.Map.AllowViewerZoom;
            // A map position is set only when zoom, latitude and longitude are all present. If any
            // one is missing, CurrentPosition is null.
            domain.ChartAppearance.MapAppearance.CurrentPosition = serialized.Chart.Map is { ZoomLevel: { } zoom, Latitude: {} lat, Longitude: { } lon } ?
                new MapPosition { ZoomLevel = zoom, Coordinates = new GeographicPoint { Latitude = lat, Longitude = lon } } : null;
            domain.Shapes.Init(serialized.Chart.Map.Shapes.Select(s => new ShapeFileMapping { Resource = s.ShapeResource.ToDomainReference<ShapeFile>(), IsAutoMapped = s.AutoMapped, LocationProperty = s.LocationProperty }));
            // Major and minor node tuples convert directly. For each selected cell, the combined
            // tuple lists Tuple1's members followed by Tuple2's, and both halves are also kept
            // separately.
            domain.ChartAppearance.SelectedData = new ChartSelections(serialized.Chart.SelectedData.MajorNodes.Select(t => t.ToDomainTuple(domain.Query, cubeDef)),
                serialized.Chart.SelectedData.MinorNodes.Select(t => t.ToDomainTuple(domain.Query, cubeDef)),
                serialized.Chart.SelectedData.Cells.Select(c =>
                {
                    var memberTuple1 = c.Tuple1.ToDomainTuple(domain.Query, cubeDef);
                    var memberTuple2 = c.Tuple2.ToDomainTuple(domain.Query, cubeDef);
                    return new ChartCellSelection(new PelvazoTuple(memberTuple1.Members.Concat(memberTuple2.Members)), memberTuple1, memberTuple2);
                }));
            // ToList copies the stored break indexes into new lists owned by the pagination info.
            domain.PrintDesign.PaginationInfo.ColumnBreakIndex = serialized.Printing.ColumnBreaks.ToList();
            domain.PrintDesign.PaginationInfo.RowBreakIndex = serialized.Printing.RowBreaks.ToList();
            // The stored flags are inverted: PartialColumns true means CoversAllColumns false, and
            // the same holds for rows.
            domain.PrintDesign.PaginationInfo.CoversAllColumns = !serialized.Printing.PartialColumns;
            domain.PrintDesign.PaginationInfo.CoversAllRows = !serialized.Printing.PartialRows;
            domain.PrintDesign.PageOrder = serialized.Printing.PageOrder;
            domain.PrintDesign.HorizontalAlignment = serialized.Printing.HorizontalAlignment;
            domain.PrintDesign.VerticalAlignment = serialized.Printing.VerticalAlignment;
            domain.PrintDesign.PageScale = serialized.Printing.PageScale;
            domain.PrintDesign.PagesWide = serialized.Printing.PagesWide;
            domain.PrintDesign.PagesTall = serialized.Printing.PagesTall;
            // PrintMargins takes the margins in top, right, bottom, left order.
            domain.PrintSettings = new PrintOptions { Orientation = serialized.Printing.Orientation, PageSize = serialized.Printing.PageSize, Margins = new GarmeFen.Resources.Printing.PrintMargins(serialized.Printing.Margins.Top, serialized.Printing.Margins.Right, serialized.Printing.Margins.Bottom, serialized.Printing.Margins.Left) };
            // Styling runs after everything else. A Table entry there also replaces
            // DefaultNumberFormat, and base-style entries overwrite theme keys.
            domain.ApplyDomainStyling(serialized, cubeDef);
            return domain;
        }

        /// <summary>
        /// Rebuilds one axis's positioning tree from its stored entries. Each entry names a parent
        /// by its member path from the top and lists the children that carry an explicit order. For
        /// example, entries {Parent [A], Children [x, y]} and {Parent [A, x], Children [p]} give
        /// root→A→{x→p, y}, with x, y and p flagged IsOrdered.
        /// </summary>
        private static NTree<PartialTupleTreeNodeInfo> ToDomainPositions(this SortedSet<OrderedHeaders> serializedOrdering, IMdxQuery query, DeserializationCubeDef cubeDef)
        {
            var tree = new NTree<PartialTupleTreeNodeInfo>();
            foreach (var parent in serializedOrdering)
            {
                // Walks the parent path from the root, reusing or creating one node per member, so
                // the ordered children attach under the right node. An empty path leaves
                // treeParent at the root.
                var treeParent = parent.Parent.Aggregate(tree.Root, (current, uniqueName) => current.GetOrAddPositioningChild(uniqueName, query, cubeDef));
                // ToArray resolves and inserts every child before any flag is set. Only these
                // children are flagged; nodes created only for the parent path are not flagged
                // here.
                foreach (var child in parent.OrderedChildren.Select(uniqueName => treeParent.GetOrAddPositioningChild(uniqueName, query, cubeDef)).ToArray()) child.NodeValue.IsOrdered = true;
            }
            return tree;
        }

        /// <summary>
        /// Find-or-create by member equality keeps siblings unique, so entries that share a path
        /// prefix merge into one branch instead of duplicating it. Nodes without a member are
        /// skipped by the HasMember test.
        /// </summary>
        private static NTreeNode<PartialTupleTreeNodeInfo> GetOrAddPositioningChild(this NTreeNode<PartialTupleTreeNodeInfo> parent, UniqueNameReference uniqueName, IMdxQuery query, DeserializationCubeDef cubeDef)
        {
            var member = uniqueName.ToDomainMember(query, cubeDef);
            var memberChild = parent.Children.FirstOrDefault(c => c.HasMember() && c.NodeValue.Member.Equals(member));
            if (memberChild is not null) return memberChild;
            var newChild = new NTreeNode<PartialTupleTreeNodeInfo>(new PartialTupleTreeNodeInfo(member));
            parent.AddChild(newChild);
            return newChild;
        }

        /// <summary>
        /// Clears the seven keyed style collections first so that styling from the object's earlier
        /// state cannot survive the load. Theme keys are not cleared; they change only when an
        /// entry writes them.
        /// </summary>
        private static void ApplyDomainStyling<T>(this T domain, CellSetResource serialized, DeserializationCubeDef cubeDef)
        where T : GarmeFen.Resources.CellSets.CellSetResource
        {
            domain.PivotTableAppearance.HierarchyHeaderStyles.Clear();
            domain.PivotTableAppearance.HeaderStyles.Clear();
            domain.PivotTableAppearance.RowAndColumnStyles.Clear();
            domain.PivotTableAppearance.CellStyles.Clear();
            domain.ChartAppearance.Series.Clear();
            domain.ChartAppearance.Points.Clear();
            domain.MeasureFormatting.Clear();
            // Entries are applied in the set's iteration order, and a later entry for the same key
            // overwrites an earlier one.
            foreach (var styling in serialized.Styling) domain.ApplyDomainStyling(styling, cubeDef);
        }

        /// <summary>
        /// Routes one Styling entry to its destination. The first matching case wins, so an entry
        /// with a BaseStyle is handled as that base style even if an address field is also set.
        /// PrimaryRow and AlternateRow entries without a CellColor do not match their cases and
        /// continue to the address cases.
        /// </summary>
        private static void ApplyDomainStyling(this GarmeFen.Resources.CellSets.CellSetResource domain, Styling styling, DeserializationCubeDef cubeDef)
        {
            var tableSettings = domain.PivotTableAppearance;
            var chartSettings = domain.ChartAppearance;

            switch (styling)
            {
                case { BaseStyle: BaseStyle.Table }:
                domain.ApplyTableThemeStyling(styling);
                domain.DefaultNumberFormat = styling.Format?.ToDomainNumberFormat();
                break;
                // Row backgrounds are written only when a colour is present, matching
                // ThemeStyling, which emits these entries only for a non-null background.
                case { BaseStyle: BaseStyle.PrimaryRow, CellColor: { } backgroundColor }:
                domain.ResourceTheme[Portal.PivotTable.Items.Base.BackgroundColor] = backgroundColor;
                break;
                case { BaseStyle: BaseStyle.AlternateRow, CellColor: { } alternateBackgroundColor }:
                domain.ResourceTheme[Portal.PivotTable.Items.AlternateRow.BackgroundColor] = alternateBackgroundColor;
                break;
                case { BaseStyle: BaseStyle.Header }:
                domain.ApplyAllHeadersThemeStyling(styling);
                break;
                case { BaseStyle: BaseStyle.ColumnHeader }:
                domain.ApplyColumnHeadersThemeStyling(styling);
                break;
                case { BaseStyle: BaseStyle.RowHeader }:
                domain.ApplyRowHeadersThemeStyling(styling);
                break;
                case { HierarchyHeader: { } hierarchyUniqueName }:
                tableSettings.HierarchyHeaderStyles[cubeDef.GetHierarchy(hierarchyUniqueName)] = styling.ToDomainTableStyles();
                break;
                case { ColumnHeader: { } columnTuple }:
                // Column header and column aggregate entries differ only in the isAggregate flag
                // of the NodeAddress, mirroring how Styling() splits HeaderStyles when writing.
                tableSettings.HeaderStyles[new NodeAddress(columnTuple.ToDomainTuple(domain.Query, cubeDef), isAggregate: false)] = styling.ToDomainTableStyles();
                break;
                case { ColumnAggregate: { } columnAggregate }:
                tableSettings.HeaderStyles[new NodeAddress(columnAggregate.ToDomainTuple(domain.Query, cubeDef), isAggregate: true)] = styling.ToDomainTableStyles();
                break;
                case { RowHeader: { } rowTuple }:
                tableSettings.HeaderStyles[new NodeAddress(rowTuple.ToDomainTuple(domain.Query, cubeDef), isAggregate: true)] = styling.ToDomainTableStyles();
                break;
                case { RowOrColumn: { } rowOrColumnTuple }:
                // One row-or-column entry can feed three maps: table styles keyed by CellAddress,
                // a number format keyed by tuple, and a series appearance keyed by tuple. Each map
                // is written only when its part is present.
                var tuple = rowOrColumnTuple.ToDomainTuple(domain.Query, cubeDef);
                var address = new CellAddress(tuple.Members);
                var styles = styling.ToDomainTableStyles();
                if (styles is not null && styles.Count > 0) tableSettings.RowAndColumnStyles[address] = styles;
                if (styling.Format is { } format) domain.MeasureFormatting[tuple] = format.ToDomainNumberFormat();
                if (styling.ToDomainSeriesAppearance() is { } seriesAppearance) chartSettings.Series.Series[tuple] = seriesAppearance;
                break;
                // Cell table styles are always stored. A point appearance is added only when at
                // least one chart field is set.
                case { Cell: { } cell }:
                var cellAddress = cell.ToDomainCellAddress(domain.Query, cubeDef);
                tableSettings.CellStyles[cellAddress] = styling.ToDomainTableStyles();
                if (styling.ToDomainPointAppearance() is { } pointAppearance) chartSettings.Points.Points[cellAddress] = pointAppearance;
                break;
            }
        }

        /// <summary>
        /// Writes the base table theme keys. The stored bottom border maps to the Horizontal keys
        /// and the right border to the Vertical keys, the same pairing TableStyling reads back.
        /// Indentation, Width and Height are not carried by this base style.
        /// </summary>
        private static void ApplyTableThemeStyling(this GarmeFen.Resources.CellSets.CellSetResource domain, Styling styling)
        {
            var theme = domain.ResourceTheme;
            // Table Cell
            theme[Portal.PivotTable.Base.FontFace] = styling.FontFace;
            theme[Portal.PivotTable.Base.FontSize] = styling.FontSize;
            theme[Portal.PivotTable.Base.FontWeight] = styling.Bold.ToDomainBold();
            theme[Portal.PivotTable.Base.FontStyle] = styling.Italic.ToDomainItalic();
            theme[Portal.PivotTable.Base.TextDecoration] = styling.Decoration.ToDomainTextDecoration();
            theme[Portal.PivotTable.Base.FontColor] = styling.TextColor;
            theme[Portal.PivotTable.Base.BackgroundColor] = styling.CellColor;
            theme[Portal.PivotTable.Base.TextAlign] = styling.Align.ToDomainTextAlign();
            theme[Portal.PivotTable.Base.Margin] = styling.Margin;
            theme[Portal.PivotTable.Base.TopBorderStyle] = styling.TopBorder.Style.ToDomainBorderStyle();
            theme[Portal.PivotTable.Base.TopBorderWidth] = styling.TopBorder.Size;
            theme[Portal.PivotTable.Base.TopBorderColor] = styling.TopBorder.Color;
            theme[Portal.PivotTable.Base.HorizontalBorderStyle] = styling.BottomBorder.Style.ToDomainBorderStyle();
            theme[Portal.PivotTable.Base.HorizontalBorderWidth] = styling.BottomBorder.Size;
            theme[Portal.PivotTable.Base.HorizontalBorderColor] = styling.BottomBorder.Color;
            theme[Portal.PivotTable.Base.LeftBorderStyle] = styling.LeftBorder.Style.ToDomainBorderStyle();
            theme[Portal.PivotTable.Base.LeftBorderWidth] = styling.LeftBorder.Size;
            theme[Portal.PivotTable.Base.LeftBorderColor] = styling.LeftBorder.Color;
            theme[Portal.PivotTable.Base.VerticalBorderStyle] = styling.RightBorder.Style.ToDomainBorderStyle();
            theme[Portal.PivotTable.Base.VerticalBorderWidth] = styling.RightBorder.Size;
            theme[Portal.PivotTable.Base.VerticalBorderColor] = styling.RightBorder.Color;
        }

        /// <summary>
        /// The header base styles carry only font, text colour, background, alignment and margin;
        /// the Styling's border fields are not read.
        /// </summary>
        private static void ApplyAllHeadersThemeStyling(this GarmeFen.Resources.CellSets.CellSetResource domain, Styling styling)
        {
            var theme = domain.ResourceTheme;
            // Header
            theme[Portal.PivotTable.Header.Base.FontFace] = styling.FontFace;
            theme[Portal.PivotTable.Header.Base.FontSize] = styling.FontSize;
            theme[Portal.PivotTable.Header.Base.FontWeight] = styling.Bold.ToDomainBold();
            theme[Portal.PivotTable.Header.Base.FontStyle] = styling.Italic.ToDomainItalic();
            theme[Portal.PivotTable.Header.Base.TextDecoration] = styling.Decoration.ToDomainTextDecoration();
            theme[Portal.PivotTable.Header.Base.FontColor] = styling.TextColor;
            theme[Portal.PivotTable.Header.Base.BackgroundColor] = styling.CellColor;
            theme[Portal.PivotTable.Header.Base.TextAlign] = styling.Align.ToDomainTextAlign();
            theme[Portal.PivotTable.Header.Base.Margin] = styling.Margin;
        }

        /// <summary>
        /// Same field set as ApplyAllHeadersThemeStyling, written to the column-header theme keys.
        /// </summary>
        private static void ApplyColumnHeadersThemeStyling(this GarmeFen.Resources.CellSets.CellSetResource domain, Styling styling)
        {
            var theme = domain.ResourceTheme;
            // Column Header
            theme[Portal.PivotTable.Header.Column.FontFace] = styling.FontFace;
            theme[Portal.PivotTable.Header.Column.FontSize] = styling.FontSize;
            theme[Portal.PivotTable.Header.Column.FontWeight] = styling.Bold.ToDomainBold();
            theme[Portal.PivotTable.Header.Column.FontStyle] = styling.Italic.ToDomainItalic();
            theme[Portal.PivotTable.Header.Column.TextDecoration] = styling.Decoration.ToDomainTextDecoration();
            theme[Portal.PivotTable.Header.Column.FontColor] = styling.TextColor;
            theme[Portal.PivotTable.Header.Column.BackgroundColor] = styling.CellColor;
            theme[Portal.PivotTable.Header.Column.TextAlign] = styling.Align.ToDomainTextAlign();
            theme[Portal.PivotTable.Header.Column.Margin] = styling.Margin;
        }

        /// <summary>
        /// Same field set as ApplyAllHeadersThemeStyling, written to the row-header theme keys.
        /// </summary>
        private static void ApplyRowHeadersThemeStyling(this GarmeFen.Resources.CellSets.CellSetResource domain, Styling styling)
        {
            var theme = domain.ResourceTheme;
            // Row Header
            theme[Portal.PivotTable.Header.Row.FontFace] = styling.FontFace;
            theme[Portal.PivotTable.Header.Row.FontSize] = styling.FontSize;
            theme[Portal.PivotTable.Header.Row.FontWeight] = styling.Bold.ToDomainBold();
            theme[Portal.PivotTable.Header.Row.FontStyle] = styling.Italic.ToDomainItalic();
            theme[Portal.PivotTable.Header.Row.TextDecoration] = styling.Decoration.ToDomainTextDecoration();
            theme[Portal.PivotTable.Header.Row.FontColor] = styling.TextColor;
            theme[Portal.PivotTable.Header.Row.BackgroundColor] = styling.CellColor;
            theme[Portal.PivotTable.Header.Row.TextAlign] = styling.Align.ToDomainTextAlign();
            theme[Portal.PivotTable.Header.Row.Margin] = styling.Margin;
        }

        /// <summary>
        /// The primary axis takes its settings from the group record itself and is given primaryId.
        /// Each additional axis keeps its stored id. createAxisGroup lets one helper produce either
        /// X or Y group types.
        /// </summary>
        private static TAxisGroup ToDomainAxisGroup<TAxisGroup>(this AxisGroup serialized, Guid primaryId, Func<GarmeFen.Resources.Charts.ChartAxis, TAxisGroup> createAxisGroup) where TAxisGroup : ChartAxisGroup
        {
            var primaryAxis = new GarmeFen.Resources.Charts.ChartAxis(primaryId).WithAxisSettings(serialized);
            var axisGroup = createAxisGroup.Invoke(primaryAxis);
            axisGroup.DisplayMajorGrid = serialized.MajorGrid;
            axisGroup.DisplayMinorGrid = serialized.MinorGrid;
            axisGroup.IsInterlaced = serialized.Interlaced;
            foreach (var axis in serialized.AdditionalAxes) axisGroup.Add(new GarmeFen.Resources.Charts.ChartAxis(axis.Id).WithAxisSettings(axis));
            return axisGroup;
        }

        private static GarmeFen.Resources.Charts.ChartAxis WithAxisSettings(this GarmeFen.Resources.Charts.ChartAxis domain, ChartAxis serialized)
        {
            domain.Title = TranslationsConverter.ToLocalizableString(serialized.Title, serialized.TitleTranslations);
            domain.DisplayLabels = serialized.DisplayLabels;
            domain.DisplayTicks = serialized.DisplayTicks;
            domain.ChartDisplayUnits = serialized.Format.Units;
            domain.ChartDisplayFormat = serialized.Format.ToDomainNumberFormat();
            domain.ChartCurrencySymbol = serialized.Format.Currency;
            // Decimal places are overwritten only when stored, so an absent value keeps the axis's
            // own default.
            domain.ChartDecimalPlaces = serialized.Format.DecimalPlaces ?? domain.ChartDecimalPlaces;
            domain.IsOpposite = serialized.OnOppositeSide;
            domain.IsReversed = serialized.Reverse;
            domain.IsLogarithmic = serialized.Logarithmic;
            domain.Minimum = serialized.Minimum;
            domain.Maximum = serialized.Maximum;
            domain.Interval = serialized.Interval;
            return domain;
        }

        /// <summary>
        /// Produces a flat map with one key per style property. Values are null where the Styling
        /// has no value. Indentation is stored as its decimal text, which WithTableStyling parses
        /// back with int.TryParse.
        /// </summary>
        private static SerializableDictionary<StyleProperty, string> ToDomainTableStyles(this Styling styling) => new SerializableDictionary<StyleProperty, string>
        {
            [StyleProperty.FontFamily] = styling.FontFace,
            [StyleProperty.FontSize] = styling.FontSize,
            [StyleProperty.FontWeight] = styling.Bold.ToDomainBold(),
            [StyleProperty.FontStyle] = styling.Italic.ToDomainItalic(),
            [StyleProperty.TextDecoration] = styling.Decoration.ToDomainTextDecoration(),
            [StyleProperty.ForeColor] = styling.TextColor,
            [StyleProperty.BackgroundColor] = styling.CellColor,
            [StyleProperty.Alignment] = styling.Align.ToDomainTextAlign(),
            [StyleProperty.Indents] = styling.Indentation?.ToString(),
            [StyleProperty.Margin] = styling.Margin,
            [StyleProperty.BorderTopStyle] = styling.TopBorder.Style.ToDomainBorderStyle(),
            [StyleProperty.BorderTopWidth] = styling.TopBorder.Size,
            [StyleProperty.BorderTopColor] = styling.TopBorder.Color,
            [StyleProperty.BorderBottomStyle] = styling.BottomBorder.Style.ToDomainBorderStyle(),
            [StyleProperty.BorderBottomWidth] = styling.BottomBorder.Size,
            [StyleProperty.BorderBottomColor] = styling.BottomBorder.Color,
            [StyleProperty.BorderLeftStyle] = styling.LeftBorder.Style.ToDomainBorderStyle(),
            [StyleProperty.BorderLeftWidth] = styling.LeftBorder.Size,
            [StyleProperty.BorderLeftColor] = styling.LeftBorder.Color,
            [StyleProperty.BorderRightStyle] = styling.RightBorder.Style.ToDomainBorderStyle(),
            [StyleProperty.BorderRightWidth] = styling.RightBorder.Size,
            [StyleProperty.BorderRightColor] = styling.RightBorder.Color,
            [StyleProperty.Width] = styling.Width,
            [StyleProperty.Height] = styling.Height
        };

        /// <summary>
        /// Returns null when all ten chart fields are null, so a table-only entry creates no series
        /// entry. Missing axis ids fall back to the primary ids, which WithChartStyling writes back
        /// as null.
        /// </summary>
        private static SeriesAppearance ToDomainSeriesAppearance(this Styling styling) => styling switch
        {
            { ChartType: null, XAxisId: null, YAxisId: null, ChartColor: null, ChartTransparent: null, ChartSize: null, LineStyle: null, MarkerType: null, ShowLabels: null, LabelColor: null} => null,
            _ => new SeriesAppearance
            {
                ChartType = styling.ChartType,
                XAxisId = styling.XAxisId ?? XChartAxisGroup.PrimaryXAxisId,
                YAxisId = styling.YAxisId ?? YChartAxisGroup.PrimaryYAxisId,
                Color = styling.ChartColor,
                Transparent = styling.ChartTransparent,
                Size = styling.ChartSize,
                LineStyle = styling.LineStyle?.ToDomainLineStyle(),
                MarkerType = styling.MarkerType,
                LabelOptions = styling.ShowLabels?.ToDomainLabelOptions(),
                LabelColor = styling.LabelColor
            }
        };

        /// <summary>
        /// Returns null when no point field is set and the segment is not exploded, so table-only
        /// cell entries add no point appearance.
        /// </summary>
        private static PointAppearance ToDomainPointAppearance(this Styling styling) => styling switch
        {
            { ChartColor: null, ShowLabels: null, LabelColor: null, ChartTransparent: null, ExplodedPieSegment: false, MarkerType: null} => null,
            _ => new PointAppearance
            {
                Color = styling.ChartColor,
                LabelOptions = styling.ShowLabels?.ToDomainLabelOptions(),
                LabelColor = styling.LabelColor,
                Transparent = styling.ChartTransparent,
                IsExploded = styling.ExplodedPieSegment,
                MarkerType = styling.MarkerType
            }
        };

        /// <summary>
        /// A null value stays null, true gives "bold" and false gives "normal". ToSerializedBold
        /// inverts this exactly.
        /// </summary>
        private static string ToDomainBold(this bool? value) => value is { } v ? v ? "bold" : "normal" : null;

        private static string ToDomainItalic(this bool? value) => value is { } v ? v ? "italic" : "normal" : null;

        /// <summary>
        /// Produces CSS-style decoration strings. A null or unlisted value gives null, and
        /// ToSerializedTextDecoration maps the same four strings back.
        /// </summary>
        private static string ToDomainTextDecoration(this TextDecoration? value)
        {
            switch (value)
            {
                case TextDecoration.None:
                return "none";
                case TextDecoration.Underline:
                return "underline";
                case TextDecoration.OverLine:
                return "overline";
                case TextDecoration.LineThrough:
                return "line-through";
                default:
                return null;
            }
        }

        private static T? ToEnumOrNull<T>(this string input, bool ignoreCase) where T : struct, Enum => Enum.TryParse<T>(input, ignoreCase, out var type) ? type : null;

        /// <summary>
        /// Enum name in lower case, or null when there is no value.
        /// </summary>
        private static string ToDomainTextAlign(this TextAlign? value) => value?.ToString().ToLowerInvariant();

        private static string ToDomainBorderStyle(this GarmeFen.Resources.Themes.BorderStyle? value) => value?.ToString().ToLowerInvariant();

        /// <summary>
        /// Converts a named style into a dash pattern list. Solid and any unlisted value give an
        /// empty list. For example, DashDot gives [3, 4, 0, 4]. ToSerializedLineStyle matches these
        /// exact lists back to names.
        /// </summary>
        private static List<int> ToDomainLineStyle(this LineStyle lineStyle) => lineStyle switch
        {
            LineStyle.Solid => new(),
            LineStyle.Dot => new List<int>(2) { 0, 3 },
            LineStyle.Dash => new List<int>(2) { 3, 4 },
            LineStyle.DashDot => new List<int>(4) { 3, 4, 0, 4 },
            LineStyle.LongDash => new List<int>(2) { 6, 4 },
            LineStyle.LongDashDot => new List<int>(4) { 6, 4, 0, 4 },
            LineStyle.LongDashDotDot => new List<int>(6) { 6, 4, 0, 4, 0, 4 },
            _ => new()
        };

        /// <summary>
        /// ORs the stored flags into one value. For example, {Value, Category} gives Value |
        /// Category. An empty set becomes the enum's zero value through DefaultIfEmpty, so
        /// Aggregate never sees an empty sequence.
        /// </summary>
        private static GarmeFen.Resources.Charts.LabelOptions ToDomainLabelOptions(this SortedSet<GarmeFen.Resources.Charts.LabelOptions> labelOptions) => labelOptions.DefaultIfEmpty().Aggregate((current, option) => current | option);

        private static Pelvazo.Olap.NumberFormat ToDomainNumberFormat(this GarmeFen.Resources.CellSets.SerializationModel.NumberFormat format)
        {
            var domain = new Pelvazo.Olap.NumberFormat
            {
                FormatType = format.Type,
                DisplayUnits = format.Units,
                CustomFormat = format.CustomFormat.NullIfEmpty(),
                CurrencySymbol = format.Currency
            };
            // Decimal places are set only when stored. Otherwise the number format keeps its own
            // default digit count.
            if (format.DecimalPlaces is { } digits) domain.NumberDecimalDigits = digits;
            return domain;
        }

        /// <summary>
        /// Keeps the stored order and maps the ascending direction to true. SortedMembers writes
        /// the same convention in reverse.
        /// </summary>
        private static List<SerializableKeyValuePair<PelvazoTuple, bool>> ToDomainOrdering(this SortedMember[] serializedSortedColumns, Pelvazo.Olap.Query.AnalysisQuery query, DeserializationCubeDef cubeDef) => serializedSortedColumns.Select(c => new SerializableKeyValuePair<PelvazoTuple, bool>(c.Header.ToDomainTuple(query, cubeDef), c.Direction == SortDirection.Ascending)).ToList();
    }
}

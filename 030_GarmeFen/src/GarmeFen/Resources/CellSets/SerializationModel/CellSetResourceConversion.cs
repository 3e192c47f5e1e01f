/*
 * Builds the serialized record of a cell set resource from its domain object, the reverse of
 * WithCellSetDomainProperties. WithCellSetSerializationProperties copies the incoming record with
 * a with expression and fills every cell set field from the domain. It then passes the result to
 * WithSerializedOlapResourceProperties. Styling flattens the theme and the keyed style, format,
 * series and point maps into one sorted set of Styling entries. Each entry is tagged with a
 * BaseStyle or with one address field, so the reading side can dispatch on it. The small To... and
 * With... helpers invert the string, list and flag encodings used on the domain side, so the two
 * directions have to change together.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections.Trees;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.RichTextObjects.SerializationModel;
using GarmeFen.Resources.Shapes;
using GarmeFen.Resources.Themes;
using GarmeFen.Resources.CellSets.SerializationModel;
using Pelvazo.Olap;
using Pelvazo.XpressionGrid;
using GarmeFen.Core.Settings;
using Pelvazo.Collections;
using GarmeFen.Core.Resources.SerializationModels;
using static Pelvazo.Utilities.SafeUtils;
using static System.Enum;
using GarmeFen.Resources.Themes.ThemeComponents;
using Portal = GarmeFen.Resources.Themes.ThemeComponents.Portal;
using Pelvazo.Utilities;
using GarmeFen.Core.Resources;
using Pelvazo.Query.CubeModel;
using Pelvazo.CubeModel;
using static GarmeFen.Resources.CellSets.PartialTupleTreeExtensions;
using Pelvazo.Text;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query;

namespace GarmeFen.Resources.CellSets.SerializationModel
{
    internal static partial class CellSetResourceConversion
    {
        /// <summary>
        /// The with expression on the base record type clones through the record's virtual copy, so
        /// the runtime type T is kept and the cast back succeeds. Index 0 of OrderBy and
        /// Positioning is columns and index 1 is rows. A missing tree falls back to an empty set,
        /// and a missing ordering gives an empty array.
        /// </summary>
        public static T WithCellSetSerializationProperties<T>(this T serializedCellSetResource, GarmeFen.Resources.CellSets.CellSetResource domain) where T : CellSetResource =>
            ((T)((CellSetResource)serializedCellSetResource with
            {
                // A missing title is written as an empty RichText, so the reading side always
                // finds a title object to convert.
                Title = domain.Title?.ResourceForRead?.ToSerializedRichTextObject() ?? new RichText(),
                SortedColumns = domain.SortedMembers(0),
                SortedRows = domain.SortedMembers(1),

                ReorderedColumns = domain.Positioning.ElementAtOrDefault(0).Safe(ToSerializedPositions) ?? new SortedSet<OrderedHeaders>(),
                ReorderedRows = domain.Positioning.ElementAtOrDefault(1).Safe(ToSerializedPositions) ?? new SortedSet<OrderedHeaders>(),

                MemberProperties = domain.PivotTableAppearance.MemberProperties.GroupBy(p => p.LevelUniqueName.HierarchyFromUniqueName()).ToSortedDictionary(h => new UniqueNameReference(h.Key), h => h.ToSortedSet(p => p.PropertyName)),
                RenamedMembers = domain.MemberRenames.ToSortedDictionary(r => new UniqueNameReference(r.Key.UniqueName), r => new Rename { Caption = r.Value.DefaultCultureValue, CaptionTranslations = r.Value.ToTranslations() }),
                RenamedHierarchyHeaders = domain.HierarchyRenames.ToSortedDictionary(r => r.Key.UniqueName, r => new Rename { Caption = r.Value.DefaultCultureValue, CaptionTranslations = r.Value.ToTranslations() }),
                CellAnnotations = domain.CellAnnotations.Select(a => new CellAnnotation { Cell = a.Key.ToSerializedCellAddress().ToSortedSet(), Text = a.Value.DefaultCultureValue, TextTranslations = a.Value.ToTranslations() }).ToArray(),

                Palette = domain.ResourceTheme.ToSerializedPalette(),

                DisplayTable = domain.DisplayPivotTable,
                Table = domain.TableAppearance(),

                DisplayChart = domain.DisplayChart,
                Chart = ChartAppearance(domain),

                Styling = domain.Styling(),

                Printing = domain.PrintDesign.CellSetPrintSettings(domain.PrintSettings)
            })).WithSerializedOlapResourceProperties(domain);

        /// <summary>
        /// A missing axis entry becomes an empty array through EmptyIfNull. True is written as
        /// Ascending and false as Descending.
        /// </summary>
        private static SortedMember[] SortedMembers(this GarmeFen.Resources.CellSets.CellSetResource resource, int axisIndex) =>
            resource.OrderBy.ElementAtOrDefault(axisIndex).EmptyIfNull().Select(kv => new SortedMember { Header = kv.Key.ToSerializedTuple(), Direction = kv.Value ? SortDirection.Ascending : SortDirection.Descending }).ToArray();

        /// <summary>
        /// MemberGradient is false when the theme value is missing or is not text that
        /// bool.TryParse accepts.
        /// </summary>
        private static TableAppearance TableAppearance(this GarmeFen.Resources.CellSets.CellSetResource resource)
        {
            var table = resource.PivotTableAppearance;
            return new TableAppearance
            {
                MemberGradient = bool.TryParse(resource.ResourceTheme[Portal.PivotTable.Formatting.MemberLevelGradient], out var memberGradient) && memberGradient,
                FreezePanes = table.FreezePanes,
                ColumnsPerPage = table.HorizontalPageSize,
                RowsPerPage = table.VerticalPageSize,
                DisplayAxes = table.DisplayAxes,
                DisableLinkAttributes = table.DisableLinkAttributes
            };
        }

        private static SortedSet<OrderedHeaders> ToSerializedPositions(NTree<PartialTupleTreeNodeInfo> positioningTree) =>
            positioningTree.PreOrder.Where(n => n.NodeValue?.IsOrdered ?? false).Select(n => n.Parent).Distinct().Select(parent => new OrderedHeaders
            {
                Parent = new MemberPath(parent.Ancestry().Where(n => n.HasMember()).Reverse().Select(n => n.NodeValue.Member.UniqueName.ToSerializedUniqueName()).ToArray()),
                OrderedChildren = parent.Children.Where(c => c.HasMember() && c.NodeValue.IsOrdered).Select(c => new UniqueNameReference(c.NodeValue.Member.UniqueName)).ToArray()
            }).ToSortedSet();

        private static SortedSet<Styling> Styling(this GarmeFen.Resources.CellSets.CellSetResource resource)
        {
            var table = resource.PivotTableAppearance;
            var chart = resource.ChartAppearance;
            // The two axis dimensionalities decide whether a header style is written as a column
            // or a row header.
            var columnsDimensionality = resource.Query.ColumnsAxis.Dimensionality;
            var rowsDimensionality = resource.Query.RowsAxis.Dimensionality;

            // Header styles whose tuple fits the columns axis split on IsAggregate into
            // ColumnHeader and ColumnAggregate entries. Those fitting the rows axis become
            // RowHeader entries. Row-or-column addresses are the union of style, number-format and
            // series keys, compared member by member, so one address yields one entry carrying all
            // three parts. Cells likewise merge style and point keys. Entries for which
            // NullIfUnchanged returns null are dropped by NotNull.
            return resource.ThemeStyling()
                .Concat(table.HierarchyHeaderStyles.Select(kv => new Styling { HierarchyHeader = kv.Key.UniqueName }.NullIfUnchanged(s => s.WithTableStyling(kv.Value))))
                .Concat(table.HeaderStyles.Where(h => h.Key.Tuple.Dimensionality.IsSubsetOf(columnsDimensionality) && !h.Key.IsAggregate).Select(h => new Styling { ColumnHeader = h.Key.Tuple.ToSerializedTuple() }.NullIfUnchanged(s => s.WithTableStyling(h.Value))))
                .Concat(table.HeaderStyles.Where(h => h.Key.Tuple.Dimensionality.IsSubsetOf(columnsDimensionality) &&  h.Key.IsAggregate).Select(h => new Styling { ColumnAggregate = h.Key.Tuple.ToSerializedTuple() }.NullIfUnchanged(s => s.WithTableStyling(h.Value))))
                .Concat(table.HeaderStyles.Where(h => h.Key.Tuple.Dimensionality.IsSubsetOf(rowsDimensionality)).Select(h => new Styling { RowHeader = h.Key.Tuple.ToSerializedTuple() }.NullIfUnchanged(s => s.WithTableStyling(h.Value))))
                .Concat(table.RowAndColumnStyles.Keys.Select(c => c.Members.ToArray()).Union(resource.MeasureFormatting.Keys.Select(k => k.Members.ToArray()), new CollectionEqualityComparer<IPelvazoMember>()).Union(chart.Series.Series.Keys.Select(k => k.Members.ToArray()), new CollectionEqualityComparer<IPelvazoMember>())
                    .Select(address => new Styling { RowOrColumn = new MemberTuple(address.Select(m => m.UniqueName.ToSerializedUniqueName())) }.NullIfUnchanged(s => (s with { Format = resource.MeasureFormatting.Get(new PelvazoTuple(address))?.ToSerializedNumberFormat() }).WithChartStyling(resource.ChartAppearance.Series.Get(new PelvazoTuple(address)) ?? new SeriesAppearance()).WithTableStyling(table.RowAndColumnStyles.Get(new CellAddress(address)) ?? new Pelvazo.Collections.SerializableDictionary<StyleProperty, string>()))))
                .Concat(table.CellStyles.Keys.Union(chart.Points.Points.Keys).Select(address => new Styling { Cell = address.ToSerializedCellAddress().ToSortedSet() }.NullIfUnchanged(s => s.WithChartStyling(chart.Points.Points.Get(address) ?? new PointAppearance()).WithTableStyling(table.CellStyles.Get(address) ?? new Pelvazo.Collections.SerializableDictionary<StyleProperty, string>()))))
                .NotNull().ToSortedSet();
        }

        /// <summary>
        /// Yields the table base style first, then row backgrounds only when the theme sets them,
        /// then the three header styles. Some results can be null; Styling filters them out, and
        /// the final set is sorted, so this order does not fix the output order.
        /// </summary>
        private static IEnumerable<Styling> ThemeStyling(this GarmeFen.Resources.CellSets.CellSetResource resource)
        {
            yield return resource.TableStyling();
            var theme = resource.ResourceTheme;
            var backgroundColor = theme[Portal.PivotTable.Items.Base.BackgroundColor];
            if (backgroundColor != null) yield return new Styling { BaseStyle = BaseStyle.PrimaryRow, CellColor = new ThemeColor(backgroundColor) };
            var alternateBackgroundColor = theme[Portal.PivotTable.Items.AlternateRow.BackgroundColor];
            if (alternateBackgroundColor != null) yield return new Styling { BaseStyle = BaseStyle.AlternateRow, CellColor = new ThemeColor(alternateBackgroundColor) };
            yield return theme.AllHeadersStyling();
            yield return theme.ColumnHeadersStyling();
            yield return theme.RowHeadersStyling();
        }

        /// <summary>
        /// Mirrors ApplyTableThemeStyling: the Horizontal border keys become BottomBorder and the
        /// Vertical keys become RightBorder. The table entry also carries DefaultNumberFormat,
        /// which the reading side restores from the Table case.
        /// </summary>
        private static Styling TableStyling(this GarmeFen.Resources.CellSets.CellSetResource resource)
        {
            var theme = resource.ResourceTheme;
            return new Styling { BaseStyle = BaseStyle.Table }.NullIfUnchanged(s => s with
            {
                FontFace = theme[Portal.PivotTable.Base.FontFace],
                FontSize = theme[Portal.PivotTable.Base.FontSize],
                Bold = theme[Portal.PivotTable.Base.FontWeight].ToSerializedBold(),
                Italic = theme[Portal.PivotTable.Base.FontStyle].ToSerializedItalic(),
                Decoration = theme[Portal.PivotTable.Base.TextDecoration].ToSerializedTextDecoration(),
                TextColor = theme[Portal.PivotTable.Base.FontColor]?.ToSerializedColor(),
                CellColor = theme[Portal.PivotTable.Base.BackgroundColor]?.ToSerializedColor(),
                Align = theme[Portal.PivotTable.Base.TextAlign].ToEnumOrNull<TextAlign>(true),
                Margin = theme[Portal.PivotTable.Base.Margin],
                TopBorder = new Border
                {
                    Style = theme[Portal.PivotTable.Base.TopBorderStyle].ToEnumOrNull<BorderStyle>(true),
                    Size = theme[Portal.PivotTable.Base.TopBorderWidth],
                    Color = theme[Portal.PivotTable.Base.TopBorderColor]?.ToSerializedColor()
                },
                BottomBorder = new Border
                {
                    Style = theme[Portal.PivotTable.Base.HorizontalBorderStyle].ToEnumOrNull<BorderStyle>(true),
                    Size = theme[Portal.PivotTable.Base.HorizontalBorderWidth],
                    Color = theme[Portal.PivotTable.Base.HorizontalBorderColor]?.ToSerializedColor()
                },
                LeftBorder = new Border
                {
                    Style = theme[Portal.PivotTable.Base.LeftBorderStyle].ToEnumOrNull<BorderStyle>(true),
                    Size = theme[Portal.PivotTable.Base.LeftBorderWidth],
                    Color = theme[Portal.PivotTable.Base.LeftBorderColor]?.ToSerializedColor()
                },
                RightBorder = new Border
                {
                    Style = theme[Portal.PivotTable.Base.VerticalBorderStyle].ToEnumOrNull<BorderStyle>(true),
                    Size = theme[Portal.PivotTable.Base.VerticalBorderWidth],
                    Color = theme[Portal.PivotTable.Base.VerticalBorderColor]?.ToSerializedColor()
                },
                Format = resource.DefaultNumberFormat?.ToSerializedNumberFormat()
            });
        }

        /// <summary>
        /// Header base styles hold only font, colours, alignment and margin, the same fields
        /// ApplyAllHeadersThemeStyling restores.
        /// </summary>
        private static Styling AllHeadersStyling(this GarmeFen.Resources.Themes.Theme theme) => new Styling { BaseStyle = BaseStyle.Header }.NullIfUnchanged(s => s with
        {
            FontFace = theme[Portal.PivotTable.Header.Base.FontFace],
            FontSize = theme[Portal.PivotTable.Header.Base.FontSize],
            Bold = theme[Portal.PivotTable.Header.Base.FontWeight].ToSerializedBold(),
            Italic = theme[Portal.PivotTable.Header.Base.FontStyle].ToSerializedItalic(),
            Decoration = theme[Portal.PivotTable.Header.Base.TextDecoration].ToSerializedTextDecoration(),
            TextColor = theme[Portal.PivotTable.Header.Base.FontColor]?.ToSerializedColor(),
            CellColor = theme[Portal.PivotTable.Header.Base.BackgroundColor]?.ToSerializedColor(),
            Align = theme[Portal.PivotTable.Header.Base.TextAlign].ToEnumOrNull<TextAlign>(true),
            Margin = theme[Portal.PivotTable.Header.Base.Margin]
        });

        /// <summary>
        /// Same fields as AllHeadersStyling, read from the column-header theme keys.
        /// </summary>
        private static Styling ColumnHeadersStyling(this GarmeFen.Resources.Themes.Theme theme) => new Styling { BaseStyle = BaseStyle.ColumnHeader }.NullIfUnchanged(s => s with
        {
            FontFace = theme[Portal.PivotTable.Header.Column.FontFace],
            FontSize = theme[Portal.PivotTable.Header.Column.FontSize],
            Bold = theme[Portal.PivotTable.Header.Column.FontWeight].ToSerializedBold(),
            Italic = theme[Portal.PivotTable.Header.Column.FontStyle].ToSerializedItalic(),
            Decoration = theme[Portal.PivotTable.Header.Column.TextDecoration].ToSerializedTextDecoration(),
            TextColor = theme[Portal.PivotTable.Header.Column.FontColor]?.ToSerializedColor(),
            CellColor = theme[Portal.PivotTable.Header.Column.BackgroundColor]?.ToSerializedColor(),
            Align = theme[Portal.PivotTable.Header.Column.TextAlign].ToEnumOrNull<TextAlign>(true),
            Margin = theme[Portal.PivotTable.Header.Column.Margin]
        });

        /// <summary>
        /// Same fields as AllHeadersStyling, read from the row-header theme keys.
        /// </summary>
        private static Styling RowHeadersStyling(this GarmeFen.Resources.Themes.Theme theme) => new Styling { BaseStyle = BaseStyle.RowHeader }.NullIfUnchanged(s => s with
        {
            FontFace = theme[Portal.PivotTable.Header.Row.FontFace],
            FontSize = theme[Portal.PivotTable.Header.Row.FontSize],
            Bold = theme[Portal.PivotTable.Header.Row.FontWeight].ToSerializedBold(),
            Italic = theme[Portal.PivotTable.Header.Row.FontStyle].ToSerializedItalic(),
            Decoration = theme[Portal.PivotTable.Header.Row.TextDecoration].ToSerializedTextDecoration(),
            TextColor = theme[Portal.PivotTable.Header.Row.FontColor]?.ToSerializedColor(),
            CellColor = theme[Portal.PivotTable.Header.Row.BackgroundColor]?.ToSerializedColor(),
            Align = theme[Portal.PivotTable.Header.Row.TextAlign].ToEnumOrNull<TextAlign>(true),
            Margin = theme[Portal.PivotTable.Header.Row.Margin]
        });

        /// <summary>
        /// The match is exact and case-sensitive. Any other text, including null, gives null, so
        /// unrecognised weights are simply not stored.
        /// </summary>
        private static bool? ToSerializedBold(this string value)
        {
            switch (value)
            {
                case "bold":
                return true;
                case "normal":
                return false;
                default:
                return null;
            }
        }

        /// <summary>
        /// Only "italic" and "normal" are recognised; anything else gives null.
        /// </summary>
        private static bool? ToSerializedItalic(this string value)
        {
            switch (value)
            {
                case "italic":
                return true;
                case "normal":
                return false;
                default:
                return null;
            }
        }

        private static TextDecoration? ToSerializedTextDecoration(this string value)
        {
            switch (value)
            {
                case "none":
                return TextDecoration.None;
                case "underline":
                return TextDecoration.Underline;
                case "overline":
                return TextDecoration.OverLine;
                case "line-through":
                return TextDecoration.LineThrough;
                default:
                return null;
            }
        }

        /// <summary>
        /// Waterfall-only colours are written only for the two waterfall chart types. Pie and donut label
        /// flags are written only for the chart types they apply to, so settings left over from
        /// another chart type are not stored.
        /// </summary>
        private static ChartAppearance ChartAppearance(GarmeFen.Resources.CellSets.CellSetResource resource)
        {
            // The primary axis settings are written onto the AxisGroup record itself, and every
            // other axis in the collection becomes an AdditionalAxis with its id. Map settings are
            // filled only for geographical chart types; other types get a default MapAppearance.
            var chart = resource.ChartAppearance;
            // The legend position comes from the theme. It falls back to RightTop when the key is
            // missing or its text does not parse as a LegendPlacement.
            var theme = resource.ResourceTheme;
            // Small multiples invert the reading side. Repeating X and Y gives Both with no count;
            // X only gives Columns with the column count; Y only gives Rows with the row count;
            // neither gives None. For example, IsRepeatX true, IsRepeatY false and
            // MultiChartColumnCount 3 give Columns with a fixed count of 3.
            return new ChartAppearance
            {
                ChartType = chart.ChartType,
                Title = chart.Title?.DefaultCultureValue ?? string.Empty,
                TitleTranslations = chart.Title?.ToTranslations() ?? Translations.Empty,
                Legend = new Legend { Position = theme[Portal.Chart.LegendPlacement]?.ToEnumOrNull<LegendPlacement>(true) ?? LegendPlacement.RightTop, Title = chart.LegendTitle?.DefaultCultureValue ?? string.Empty, TitleTranslations = chart.LegendTitle?.ToTranslations() ?? Translations.Empty },
                Width = chart.Width,
                Height = chart.Height,
                MinWidth = chart.MinWidth,
                MinHeight = chart.MinHeight,
                SingleColor = chart.Color?.ToSerializedColor(),
                IncreaseColor = chart.ChartType is ChartType.ColumnWaterfall or ChartType.BarWaterfall ? chart.IncreaseColor?.ToSerializedColor() : null,
                DecreaseColor = chart.ChartType is ChartType.ColumnWaterfall or ChartType.BarWaterfall ? chart.DecreaseColor?.ToSerializedColor() : null,
                TotalColor = chart.ChartType is ChartType.ColumnWaterfall or ChartType.BarWaterfall ? chart.TotalColor?.ToSerializedColor() : null,
                Transparency = chart.Transparent,
                MarkerSize = chart.Size,
                LineStyle = ToSerializedLineStyle(chart.LineStyle),
                MarkerType = chart.MarkerType,
                UseTableFormatting = chart.UsePivotTableFormatting,
                Labels = new ChartLabels
                {
                    Show = ToSerializedLabelOptions(chart.LabelOptions),
                    Color = chart.LabelColor?.ToSerializedColor(),
                    UseSeriesColor = chart.UseChartColor,
                    PieLabelsOnOutside = chart.ChartType is ChartType.Pie or ChartType.Donut && chart.LabelsOutsidePie,
                    DonutTotal = chart.ChartType == ChartType.Donut && chart.ShowTotalLabel
                },
                SmallMultiples = chart?.IsRepeatX == true ? (chart?.IsRepeatY == true ? GarmeFen.Resources.CellSets.SerializationModel.SmallMultiples.Both : GarmeFen.Resources.CellSets.SerializationModel.SmallMultiples.Columns) : (chart?.IsRepeatY == true ? GarmeFen.Resources.CellSets.SerializationModel.SmallMultiples.Rows : GarmeFen.Resources.CellSets.SerializationModel.SmallMultiples.None),
                SmallMultiplesFixedCount = chart?.IsRepeatX == true ? (chart?.IsRepeatY == true ? (int?)null : chart?.MultiChartColumnCount) : (chart?.IsRepeatY == true ? chart?.MultiChartRowCount : null),
                XAxis = new AxisGroup
                {
                    MajorGrid = chart.XAxes.DisplayMajorGrid,
                    MinorGrid = chart.XAxes.DisplayMinorGrid,
                    Interlaced = chart.XAxes.IsInterlaced,
                    AdditionalAxes = chart.XAxes.AxisCollection.Except(new[] { chart.XAxes.Primary }).Select(a => new AdditionalAxis { Id = new AxisId(a.Id) }.WithAxisSettings(a)).ToArray()
                }.WithAxisSettings(chart.XAxes.Primary),
                YAxis = new AxisGroup
                {
                    MajorGrid = chart.YAxes.DisplayMajorGrid, 
                    MinorGrid = chart.YAxes.DisplayMinorGrid,
                    Interlaced = chart.YAxes.IsInterlaced,
                    AdditionalAxes = chart.YAxes.AxisCollection.Except(new[] { chart.YAxes.Primary }).Select(a => new AdditionalAxis { Id = new AxisId(a.Id) }.WithAxisSettings(a)).ToArray()
                }.WithAxisSettings(chart.YAxes.Primary),
                Map = !chart.ChartType.IsGeographical() ? new MapAppearance() : new MapAppearance
                {
                    Theme = MapThemes.Get(chart.MapAppearance.ThemeId),
                    ShowTiles = chart.MapAppearance.ShowTiles,
                    ShowMissing = chart.MapAppearance.ShowMissing,
                    AutoZoom = chart.MapAppearance.IsAutoZoom,
                    AllowViewerZoom = chart.MapAppearance.AllowViewerZoom,
                    ZoomLevel = chart.MapAppearance.CurrentPosition?.ZoomLevel,
                    Latitude = chart.MapAppearance.CurrentPosition?.Coordinates.Latitude,
                    Longitude = chart.MapAppearance.CurrentPosition?.Coordinates.Longitude,
                    Shapes = resource.Shapes.Select(s => new ShapeMapping { ShapeResource = s.Resource.ToSerializedReference(), AutoMapped = s.IsAutoMapped, LocationProperty = s.LocationProperty }).ToArray()
                },
                SelectedData = new DataSelection
                {
                    MajorNodes = chart.SelectedData.MajorNodes.ToSortedSet(n => n.ToSerializedTuple()),
                    MinorNodes = chart.SelectedData.MinorNodes.ToSortedSet(n => n.ToSerializedTuple()),
                    Cells = chart.SelectedData.Cells.ToSortedSet(c => new CellSelection { Tuple1 = c.NodeTuple1.ToSerializedTuple(), Tuple2 = c.NodeTuple2.ToSerializedTuple() })
                }
            };
        }

        /// <summary>
        /// The Partial flags are the inverse of the Covers flags. Page orientation, size and
        /// margins are added by WithPrintOptions.
        /// </summary>
        private static CellSetPrintSettings CellSetPrintSettings(this CellSetPrintDesign printDesign, PrintOptions printOptions) => new CellSetPrintSettings
        {
            ColumnBreaks = printDesign.PaginationInfo.ColumnBreakIndex.ToArray(),
            RowBreaks = printDesign.PaginationInfo.RowBreakIndex.ToArray(),
            PartialColumns = !printDesign.PaginationInfo.CoversAllColumns,
            PartialRows = !printDesign.PaginationInfo.CoversAllRows,
            PageOrder = printDesign.PageOrder,
            HorizontalAlignment = printDesign.HorizontalAlignment,
            VerticalAlignment = printDesign.VerticalAlignment,
            PageScale = printDesign.PageScale,
            PagesWide = printDesign.PagesWide,
            PagesTall = printDesign.PagesTall
        }.WithPrintOptions(printOptions);

        /// <summary>
        /// Subtotals exclude every other summary: when the axis includes subtotals, only Subtotals
        /// is written. Otherwise, each of the four reference templates present on the axis adds its
        /// summary, and NotNull drops the absent ones.
        /// </summary>
        public static SortedSet<AxisSummary> AxisSummaries(this Axis axis) => axis.IncludeSubtotals ? new SortedSet<AxisSummary> { AxisSummary.Subtotals } :
            new AxisSummary?[] { axis.HasReferenceTemplate(SystemResources.SummaryAverage) ? AxisSummary.Average : null, axis.HasReferenceTemplate(SystemResources.SummaryMaximum) ? AxisSummary.Maximum : null, axis.HasReferenceTemplate(SystemResources.SummaryMinimum) ? AxisSummary.Minimum : null, axis.HasReferenceTemplate(SystemResources.SummaryTotal) ? AxisSummary.Total : null }.NotNull().ToSortedSet();

        // AxisFilter = None | Empty | EmptyOrZero
        public static AxisFilter AxisFilter(this Axis axis) => axis.HasReferenceTemplate(SystemResources.AxisNullFilter) ? GarmeFen.Resources.CellSets.SerializationModel.AxisFilter.Empty :
            (axis.HasReferenceTemplate(SystemResources.AxisZeroFilter) ? GarmeFen.Resources.CellSets.SerializationModel.AxisFilter.EmptyOrZero : GarmeFen.Resources.CellSets.SerializationModel.AxisFilter.None);

        /// <summary>
        /// A tuple becomes the list of its members' unique names, in tuple order.
        /// </summary>
        private static MemberTuple ToSerializedTuple(this IPelvazoTuple tuple) => new MemberTuple(ToSerializedUniqueNames(tuple));

        private static IEnumerable<UniqueNameReference> ToSerializedUniqueNames(IPelvazoTuple tuple) => tuple.MemberUniqueNames().Select(un => new UniqueNameReference(un));

        /// <summary>
        /// The cell address is written as its members' unique names in address order. Callers turn
        /// it into a sorted set.
        /// </summary>
        private static UniqueNameReference[] ToSerializedCellAddress(this CellAddress cellAddress) => cellAddress.Members.Select(m => m.UniqueName.ToSerializedUniqueName()).ToArray();

        /// <summary>
        /// Keeps the first two parts that SplitUniqueName yields and joins them again. The result
        /// is the key used to group member properties by hierarchy.
        /// </summary>
        internal static string HierarchyFromUniqueName(this string uniqueName) => uniqueName.SplitUniqueName().Take(2).JoinUniqueNameParts();

        private static Styling WithChartStyling(this Styling styling, SeriesAppearance seriesAppearance) => styling with
        {
            ChartType = seriesAppearance.ChartType,
            XAxisId = seriesAppearance.XAxisId == XChartAxisGroup.PrimaryXAxisId ? null : new AxisId(seriesAppearance.XAxisId),
            YAxisId = seriesAppearance.YAxisId == YChartAxisGroup.PrimaryYAxisId ? null : new AxisId(seriesAppearance.YAxisId),
            ChartColor = seriesAppearance.Color?.ToSerializedColor(),
            ChartTransparent = seriesAppearance.Transparent,
            ChartSize = seriesAppearance.Size,
            LineStyle = seriesAppearance.LineStyle?.ToSerializedLineStyle(),
            MarkerType = seriesAppearance.MarkerType,
            ShowLabels = seriesAppearance.LabelOptions?.ToSerializedLabelOptions(),
            LabelColor = seriesAppearance.LabelColor?.ToSerializedColor()
        };

        private static LineStyle ToSerializedLineStyle(this List<int> lineStyle)
        {
            if (lineStyle != null)
            {
                var count = lineStyle.Count;
                switch (count)
                {
                    case 2:
                        switch (lineStyle[0])
                        {
                            case 0:
                            if (lineStyle[1] == 3) return LineStyle.Dot;
                            break;
                            case 3:
                            if (lineStyle[1] == 4) return LineStyle.Dash;
                            break;
                            case 6:
                            if (lineStyle[1] == 4) return LineStyle.LongDash;
                            break;
                        }
                    break;
                    case 4:
                        switch (lineStyle[0])
                        {
                            case 3:
                            if (lineStyle[1] == 4 && lineStyle[2] == 0 && lineStyle[3] == 4) return LineStyle.DashDot;
                            break;
                            case 6:
                            if (lineStyle[1] == 4 && lineStyle[2] == 0 && lineStyle[3] == 4) return LineStyle.LongDashDot;
                            break;
                        }
                    break;
                    case 6:
                    if (lineStyle[0] == 6 && lineStyle[1] == 4 && lineStyle[2] == 0 && lineStyle[3] == 4 && lineStyle[4] == 0 && lineStyle[5] == 4) return LineStyle.LongDashDotDot;
                    break;
                    case 0: return LineStyle.Solid;
                }
            }
            return LineStyle.Solid;
        }

        /// <summary>
        /// Point appearances carry fewer chart fields than series: there is no chart type, axis ids
        /// or size, but there is the exploded flag.
        /// </summary>
        private static Styling WithChartStyling(this Styling styling, PointAppearance pointAppearance) => styling with
        {
            ChartColor = pointAppearance.Color?.ToSerializedColor(),
            ShowLabels = pointAppearance.LabelOptions?.ToSerializedLabelOptions(),
            LabelColor = pointAppearance.LabelColor?.ToSerializedColor(),
            ChartTransparent = pointAppearance.Transparent,
            ExplodedPieSegment = pointAppearance.IsExploded,
            MarkerType = pointAppearance.MarkerType
        };

        /// <summary>
        /// Splits the flag value into a set of the Value, Series and Category flags it contains.
        /// For example, Value | Category gives {Value, Category}. Other bits are not written.
        /// </summary>
        private static SortedSet<GarmeFen.Resources.Charts.LabelOptions> ToSerializedLabelOptions(this GarmeFen.Resources.Charts.LabelOptions labelOptions) => new[] { GarmeFen.Resources.Charts.LabelOptions.Value, GarmeFen.Resources.Charts.LabelOptions.Series, GarmeFen.Resources.Charts.LabelOptions.Category }.Where(o => labelOptions.HasFlag(o)).ToSortedSet();

        /// <summary>
        /// A fixed id-to-theme table used in both directions: the writer looks themes up by id, and
        /// the reader searches it by theme value to recover the id.
        /// </summary>
        private static readonly Dictionary<System.Guid, MapTheme> MapThemes = new()
        {
            [new System.Guid("2eb9e484-6ed8-4568-8cfc-4d501f912f37")] = MapTheme.Default,
            [new System.Guid("56869e99-b2a8-4ed2-9a70-9a5beba33034")] = MapTheme.Satellite,
            [new System.Guid("2db35ac3-3c15-4a08-8e23-73025d0bf585")] = MapTheme.Light,
            [new System.Guid("e7eb0ca5-3ff2-4752-a767-398eec696200")] = MapTheme.LightNoLabels,
            [new System.Guid("51cae739-0314-4f6b-8522-e51e7fb96bf6")] = MapTheme.Dark,
            [new System.Guid("13875ab1-a86a-47de-adf1-1d815c1af012")] = MapTheme.DarkNoLabels
        };

        /// <summary>
        /// Reads every style property back from the flat map. Indentation is null when its text is
        /// missing or does not parse as an integer, and border triples are gathered by Border.
        /// </summary>
        private static Styling WithTableStyling(this Styling tableStyling, Pelvazo.Collections.SerializableDictionary<StyleProperty, string> styles) => tableStyling with
        {
            FontFace = styles[StyleProperty.FontFamily],
            FontSize = styles[StyleProperty.FontSize],
            Bold = styles[StyleProperty.FontWeight].ToSerializedBold(),
            Italic = styles[StyleProperty.FontStyle].ToSerializedItalic(),
            Decoration = styles[StyleProperty.TextDecoration].ToSerializedTextDecoration(),
            TextColor = styles[StyleProperty.ForeColor]?.ToSerializedColor(),
            CellColor = styles[StyleProperty.BackgroundColor]?.ToSerializedColor(),
            Align = styles[StyleProperty.Alignment].ToEnumOrNull<TextAlign>(true),
            Indentation = int.TryParse(styles[StyleProperty.Indents], out var indents) ? (int?)indents : null,
            Margin = styles[StyleProperty.Margin],
            TopBorder = styles.Border(StyleProperty.BorderTopStyle, StyleProperty.BorderTopWidth, StyleProperty.BorderTopColor),
            BottomBorder = styles.Border(StyleProperty.BorderBottomStyle, StyleProperty.BorderBottomWidth, StyleProperty.BorderBottomColor),
            LeftBorder = styles.Border(StyleProperty.BorderLeftStyle, StyleProperty.BorderLeftWidth, StyleProperty.BorderLeftColor),
            RightBorder = styles.Border(StyleProperty.BorderRightStyle, StyleProperty.BorderRightWidth, StyleProperty.BorderRightColor),
            Width = styles[StyleProperty.Width],
            Height = styles[StyleProperty.Height]
        };

        /// <summary>
        /// Collects one border's style, width and colour entries into a Border. The style parses
        /// ignoring case, and an unparsable style gives null.
        /// </summary>
        private static Border Border(this Pelvazo.Collections.SerializableDictionary<StyleProperty, string> styles, StyleProperty styleProperty, StyleProperty widthProperty, StyleProperty colorProperty) => new Border
        {
            Style = styles[styleProperty].ToEnumOrNull<BorderStyle>(true),
            Size = styles[widthProperty],
            Color = styles[colorProperty]?.ToSerializedColor()
        };

        /// <summary>
        /// As with the record copy in WithCellSetSerializationProperties, the with on the base
        /// ChartAxis type keeps the runtime type, so this works for both AxisGroup and
        /// AdditionalAxis. With no display format set, the type defaults to General and the custom
        /// format to an empty string.
        /// </summary>
        private static TAxis WithAxisSettings<TAxis>(this TAxis serialized, GarmeFen.Resources.Charts.ChartAxis domain)
        where TAxis : ChartAxis => (TAxis)((ChartAxis)serialized with
        {
            Title = domain.Title?.DefaultCultureValue ?? string.Empty,
            TitleTranslations = domain.Title?.ToTranslations() ?? Translations.Empty,
            DisplayLabels = domain.DisplayLabels,
            DisplayTicks = domain.DisplayTicks,
            Format = new NumberFormat
            {
                Type = domain.ChartDisplayFormat?.FormatType ?? Pelvazo.Olap.NumberFormatType.General,
                CustomFormat = domain.ChartDisplayFormat?.CustomFormat ?? string.Empty,
                Currency = domain.ChartCurrencySymbol,
                DecimalPlaces = domain.ChartDecimalPlaces,
                Units = domain.ChartDisplayUnits
            },
            OnOppositeSide = domain.IsOpposite,
            Reverse = domain.IsReversed,
            Logarithmic = domain.IsLogarithmic,
            Minimum = domain.Minimum,
            Maximum = domain.Maximum,
            Interval = domain.Interval
        });
    }
}

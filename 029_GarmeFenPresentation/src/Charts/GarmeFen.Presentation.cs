/*
 * Declares the interfaces and enums that turn resource-layer cell-set data into charts, pivot
 * tables and their styling. On the chart side, factories take a cell-set snapshot, tree, node or
 * cell, plus appearance settings and a color provider. They build formatted snapshots whose major
 * and minor trees hold formatted nodes and whose cells sit in a string-keyed dictionary. On the
 * pivot-table side, a snapshot adapter hands out a header or content formatter per node, a cell
 * factory turns each formatter into a formatted cell, and a matrix formatter lays those cells out
 * as a matrix split into header and content regions. The styling interfaces nest theme keys from
 * the portal down to per-region style properties.
 */
using System.Collections;
using System.Collections.Generic;

namespace GarmeFen.Presentation.Charts {
    [global::Pelvazo.Attributes.UsedInTypeScriptAttribute]
    public interface IFormattedChartCell {
        System.Nullable<double> Value { get; }
        string Caption { get; }
        /// <summary>
        /// Uses the same ComponentValueInfo type the snapshot uses for Color, IncreaseColor,
        /// DecreaseColor, TotalColor and LabelColor.
        /// </summary>
        global::GarmeFen.Resources.Themes.ComponentValueInfo CellSetColor { get; }
        string FormatString { get; }
        string CubeFormatString { get; }
        global::Pelvazo.Olap.DisplayUnitType DisplayUnit { get; }
        string ErrorMessage { get; }
    }
    
    public interface IFormattedChartCellFactory {
        /// <summary>
        /// Builds one formatted cell from an addressed cell. The color provider is passed on each
        /// call rather than held by the factory, so the color source is chosen per call.
        /// </summary>
        GarmeFen.Presentation.Charts.IFormattedChartCell Create(GarmeFen.Presentation.CellSets.ICellSetColorProvider cellSetColorProvider, GarmeFen.Resources.CellSets.IAddressedCell cell);
    }
    
    [global::Pelvazo.Attributes.UsedInTypeScriptAttribute]
    public interface IFormattedChartNode : global::GarmeFen.Presentation.Charts.IChartNode, global::Pelvazo.Collections.Trees.ITreeNode<GarmeFen.Presentation.Charts.IFormattedChartNode> {
        /// <summary>
        /// The axis IDs are nullable and settable, so a node may carry no axis assignment and a
        /// caller can attach one after the node is built.
        /// </summary>
        System.Nullable<System.Guid> XAxisId { get; set; }
        System.Nullable<System.Guid> YAxisId { get; set; }
        Geography Geography { get; set; }
        void AddChildren(IEnumerable<global::GarmeFen.Presentation.Charts.IFormattedChartNode> children);
    }
    
    public interface IFormattedChartNodeFactory {
        /// <summary>
        /// Creates a node from a cell-set node together with its parent's tuple, so each node is
        /// built knowing the tuple above it.
        /// </summary>
        GarmeFen.Presentation.Charts.IFormattedChartNode Create(GarmeFen.Resources.CellSets.ICellSetNode node, Pelvazo.Query.CubeModel.IPelvazoTuple parentTuple);
    }
    
    [global::Pelvazo.Attributes.UsedInTypeScriptAttribute]
    public interface IFormattedChartSnapshot {
        global::GarmeFen.Resources.LegendPlacement LegendPlacement { get; }
        global::GarmeFen.Resources.Charts.TreeMapTheme TreeMapTheme { get; }
        global::GarmeFen.Resources.Charts.ChartType ChartType { get; }
        int Width { get; }
        int Height { get; }
        int MinWidth { get; }
        int MinHeight { get; }
        string Title { get; }
        /// <summary>
        /// The repeat node lists sit beside IsRepeatX and IsRepeatY. MultiChartRowCount and
        /// MultiChartColumnCount are nullable, so they may be absent.
        /// </summary>
        IEnumerable<global::GarmeFen.Presentation.Charts.IChartNode> RepeatXNodes { get; }
        IEnumerable<global::GarmeFen.Presentation.Charts.IChartNode> RepeatYNodes { get; }
        global::GarmeFen.Presentation.Charts.IFormattedChartTree MajorTree { get; }
        global::GarmeFen.Presentation.Charts.IFormattedChartTree MinorTree { get; }
        bool UsePivotTableFormatting { get; }
        /// <summary>
        /// Cells is keyed by string, so the key a client uses for a lookup must match the key the
        /// factory wrote; this interface does not fix the key format.
        /// </summary>
        IDictionary<string, global::GarmeFen.Presentation.Charts.IFormattedChartCell> Cells { get; }
        string LegendTitle { get; }
        IDictionary<int, string> HierarchyCaptions { get; }
        global::GarmeFen.Resources.Charts.LabelOptions LabelOptions { get; }
        global::GarmeFen.Resources.Themes.ComponentValueInfo LabelColor { get; }
        bool UseChartColor { get; }
        bool LabelsOutsidePie { get; }
        bool ShowTotalLabel { get; }
        bool SeriesAreSwapped { get; }
        bool SelectDataActive { get; }
        global::GarmeFen.Resources.Themes.ComponentValueInfo Color { get; }
        global::GarmeFen.Resources.Themes.ComponentValueInfo IncreaseColor { get; }
        global::GarmeFen.Resources.Themes.ComponentValueInfo DecreaseColor { get; }
        global::GarmeFen.Resources.Themes.ComponentValueInfo TotalColor { get; }
        bool Transparent { get; }
        int Size { get; }
        global::System.Collections.Generic.List<int> LineStyle { get; }
        global::GarmeFen.Resources.Charts.MarkerType MarkerType { get; }
        bool IsRepeatX { get; }
        bool IsRepeatY { get; }
        System.Nullable<int> MultiChartRowCount { get; }
        System.Nullable<int> MultiChartColumnCount { get; }
        global::GarmeFen.Resources.Charts.AxisIndex MajorAxisIndex { get; }
        /// <summary>
        /// DataSelections is one of only two settable members here, the other being
        /// TreatAggregatesAsTotals; all other members are read-only through this interface.
        /// </summary>
        global::GarmeFen.Presentation.CellSets.ClientSelections DataSelections { get; set; }
        global::GarmeFen.Presentation.Charts.FormattedChartAxisGroup XAxisGroup { get; }
        global::GarmeFen.Presentation.Charts.FormattedChartAxisGroup YAxisGroup { get; }
        global::GarmeFen.Presentation.Charts.IFormattedChartTheme Theme { get; }
        global::GarmeFen.Resources.Charts.MapAppearanceSettings MapAppearance { get; }
        IEnumerable<global::GarmeFen.Presentation.Charts.ChartShape> AvailableShapes { get; }
        /// <summary>
        /// NodeFormatting and IntersectionFormatting are concrete dictionaries keyed by string.
        /// Their value types are what INodeFormattingFactory and IIntersectionFormattingFactory
        /// return from series and point appearance.
        /// </summary>
        global::System.Collections.Generic.Dictionary<string, global::GarmeFen.Presentation.Charts.NodeFormatting> NodeFormatting { get; }
        global::System.Collections.Generic.Dictionary<string, global::GarmeFen.Presentation.Charts.IntersectionFormatting> IntersectionFormatting { get; }
        bool TreatAggregatesAsTotals { get; set; }
    }
    
    public interface IFormattedChartSnapshotFactory {
        /// <summary>
        /// Combines the resource snapshot, chart appearance, color provider and shapes into one
        /// formatted snapshot. The shapes parameter has the same type as the snapshot's
        /// AvailableShapes.
        /// </summary>
        GarmeFen.Presentation.Charts.IFormattedChartSnapshot Create(GarmeFen.Resources.CellSets.ICellSetSnapshot snapshot, global::GarmeFen.Resources.Charts.ChartAppearanceSettings chartAppearance, GarmeFen.Presentation.CellSets.ICellSetColorProvider cellSetColorProvider, IEnumerable<global::GarmeFen.Presentation.Charts.ChartShape> chartShapes);
    }
    
    public interface IFormattedChartTheme {
        IEnumerable<string> Colors { get; }
        global::GarmeFen.Resources.LegendPlacement LegendPlacement { get; }
    }
    
    public interface IFormattedChartThemeFactory {
        /// <summary>
        /// Returns the concrete FormattedChartTheme rather than IFormattedChartTheme, built from a
        /// theme manager.
        /// </summary>
        GarmeFen.Presentation.Charts.FormattedChartTheme Create(global::GarmeFen.Resources.Themes.IThemeManager themeManager);
    }
    
    [global::Pelvazo.Attributes.UsedInTypeScriptAttribute]
    public interface IFormattedChartTree : global::Pelvazo.Collections.Trees.ITree<GarmeFen.Presentation.Charts.IFormattedChartNode> {
        bool IsTimeOnly { get; }
    }
    
    public interface IFormattedChartTreeFactory {
        /// <summary>
        /// Like the theme factory, this returns the concrete class, here built from a resource
        /// cell-set tree.
        /// </summary>
        GarmeFen.Presentation.Charts.FormattedChartTree Create(GarmeFen.Resources.CellSets.ICellSetTree tree);
    }
    
    public interface IGeographyFactory {
        /// <summary>
        /// Builds the Geography value that IFormattedChartNode.Geography holds, from a single cube
        /// member.
        /// </summary>
        Geography CreateGeography(Pelvazo.Query.CubeModel.IPelvazoMember member);
    }
    
    public interface IIntersectionFormattingFactory {
        GarmeFen.Presentation.Charts.IntersectionFormatting Create(GarmeFen.Resources.Charts.PointAppearance point);
    }
    
    public interface INodeFormattingFactory {
        GarmeFen.Presentation.Charts.NodeFormatting Create(GarmeFen.Resources.Charts.SeriesAppearance seriesAppearance);
    }
    
    public interface IRepeatNodeFormatter {
        /// <summary>
        /// Turns a whole cell-set tree into a RepeatNodeFormatterResult, taking the same input type
        /// as IFormattedChartTreeFactory.
        /// </summary>
        GarmeFen.Presentation.Charts.RepeatNodeFormatterResult Create(GarmeFen.Resources.CellSets.ICellSetTree tree);
    }
}

namespace GarmeFen.Presentation.Commands {
    /// <summary>
    /// Any type that owns a CommandStack exposes it through Commands.
    /// </summary>
    public interface ICommandOwner {
        GarmeFen.Presentation.Commands.CommandStack Commands { get; }
    }
}

namespace GarmeFen.Presentation.Dashboards {
    /// <summary>
    /// Dashboard view state that looks up a cell's info, its cell and its theme. All three lookups
    /// share the cell's instance Guid as the key.
    /// </summary>
    public interface IWebFormsDashboardViewState : global::Pelvazo.Web.Core.Resources.IResourceViewState, global::Pelvazo.Web.Core.Resources.IViewState {
        global::GarmeFen.Resources.Dashboards.DashboardCellInfo GetCellInfo(global::System.Guid instanceId);
        global::GarmeFen.Resources.Dashboards.DashboardCell GetCell(global::System.Guid instanceId);
        global::GarmeFen.Resources.Themes.Theme GetCellTheme(global::System.Guid instanceId);
        global::GarmeFen.Resources.Dashboards.DashboardAppearance Appearance { get; }
        /// <summary>
        /// ShowSlicersInline is the only settable member here; Appearance is read-only.
        /// </summary>
        bool ShowSlicersInline { get; set; }
    }
}

namespace GarmeFen.Presentation.DataSources {
    /// <summary>
    /// Pairs cube settings with an ActionCollection. IDataSourceClientController.ViewCube returns
    /// that same ActionCollection type from the settings alone.
    /// </summary>
    public interface ICubeSettingsResponse {
        global::GarmeFen.Resources.DataSources.ICubeSettings CubeSettings { get; }
        global::GarmeFen.Presentation.DataSources.ActionCollection Actions { get; }
    }
    
    public interface IDataSourceClientController {
        global::GarmeFen.Presentation.DataSources.ActionCollection ViewCube(global::GarmeFen.Resources.DataSources.ICubeSettings cubeSettings);
    }
}

namespace GarmeFen.Presentation.PivotTables {
    /// <summary>
    /// For this and the font and alignment enums below, the member at 0 is what an unassigned field
    /// of the type holds. An unset decoration is therefore None, style and weight are Normal,
    /// horizontal alignment is Left and vertical alignment is Top.
    /// </summary>
    public enum CellFontDecoration {
        None = 0,
        Underline = 1,
        Overline = 2,
        Strikeout = 3,
        Blink = 4,
    }
    
    public enum CellFontStyle {
        Normal = 0,
        Italic = 1,
        Oblique = 2,
    }
    
    public enum CellFontWeight {
        Normal = 0,
        Bold = 1,
    }
    
    public enum CellHorizontalAlignment {
        Left = 0,
        Center = 1,
        Right = 2,
    }
    
    public enum CellVerticalAlignment {
        Top = 0,
        Middle = 1,
        Bottom = 2,
    }
    
    /// <summary>
    /// Standard is 0 and so is the default for an unassigned field.
    /// </summary>
    public enum CurrencyFormatType {
        Standard = 0,
        Accounting = 1,
    }
    
    /// <summary>
    /// Value is typed object, so any cell value can travel beside the string shown for it.
    /// </summary>
    public interface ICellContent {
        object Value { get; }
        string FormattedValue { get; }
    }
    
    public interface ICellContentBuilder {
        /// <summary>
        /// Turns a resource formatted cell into ICellContent, the type ICsvFormatProvider.GetFormat
        /// accepts.
        /// </summary>
        GarmeFen.Presentation.PivotTables.ICellContent CreateCellContent(global::GarmeFen.Resources.CellSets.IFormattedCell value);
    }
    
    /// <summary>
    /// Read-only view of a cell-set snapshot for building a pivot table. It exposes the column and
    /// row tree roots and hands out a formatter for each header or content cell.
    /// </summary>
    public interface ICellSetSnapshotAdapter {
        bool IsEmpty { get; }
        bool IsQueryRanDiagnosis { get; }
        string Name { get; }
        string CurrentMembers { get; }
        GarmeFen.Presentation.PivotTables.IPivotTableNode ColumnTreeRoot { get; }
        GarmeFen.Presentation.PivotTables.IPivotTableNode RowTreeRoot { get; }
        IEnumerable<GarmeFen.Presentation.PivotTables.IPivotTableNode> RowHierarchyNodes { get; }
        /// <summary>
        /// Header formatters take the region, both spans and a row index. Hierarchy header
        /// formatters take only the spans. Content formatters take the row and column nodes that
        /// meet at the cell.
        /// </summary>
        GarmeFen.Presentation.PivotTables.CellFormatting.IHeaderCellFormatter GetHeaderFormatter(GarmeFen.Presentation.PivotTables.IPivotTableNode node, GarmeFen.Presentation.PivotTables.PivotTableRegion region, int horizontalSpan, int verticalSpan, int rowIndex);
        GarmeFen.Presentation.PivotTables.CellFormatting.IHeaderCellFormatter GetHierarchyHeaderFormatter(GarmeFen.Presentation.PivotTables.IPivotTableNode node, int horizontalSpan, int verticalSpan);
        GarmeFen.Presentation.PivotTables.IContentCellFormatter GetContentFormatter(GarmeFen.Presentation.PivotTables.IPivotTableNode row, GarmeFen.Presentation.PivotTables.IPivotTableNode column, int rowIndex);
    }
    
    /// <summary>
    /// Formats one content cell. It receives the same pivot-table formatter and style builder that
    /// IHeaderCellFormatter.FormatHeader receives, so both kinds of cell are styled through the
    /// same two objects.
    /// </summary>
    public interface IContentCellFormatter {
        global::GarmeFen.Resources.CellSets.IFormattedCell Value { get; }
        bool IsSummaryCellStyled { get; }
        global::GarmeFen.Core.Localization.LocalizableString GetAnnotation();
        void FormatCell(GarmeFen.Presentation.PivotTables.IPivotTableFormatter pivotTableFormatter, GarmeFen.Presentation.PivotTables.CellStyleBuilder styleBuilder);
    }
    
    public interface ICsvFormatProvider {
        string GetFormat(GarmeFen.Presentation.PivotTables.ICellContent content);
    }
    
    public interface IFormattedCellFactory {
        /// <summary>
        /// One overload takes header formatters and the other content formatters. Both yield
        /// FormattedPivotTableCell, so every matrix cell has one type whatever region it came from.
        /// </summary>
        GarmeFen.Presentation.PivotTables.FormattedPivotTableCell Create(GarmeFen.Presentation.PivotTables.IPivotTableFormatter pivotTableFormatter, GarmeFen.Presentation.PivotTables.CellFormatting.IHeaderCellFormatter headerFormatter, GarmeFen.Presentation.PivotTables.PivotTableSettings pivotTableSettings);
        GarmeFen.Presentation.PivotTables.FormattedPivotTableCell Create(GarmeFen.Presentation.PivotTables.IPivotTableFormatter pivotTableFormatter, GarmeFen.Presentation.PivotTables.IContentCellFormatter contentCellFormatter, GarmeFen.Presentation.PivotTables.PivotTableSettings pivotTableSettings);
    }
    
    public interface IFormattedPivotTableSnapshotFactory {
        GarmeFen.Presentation.PivotTables.FormattedPivotTableSnapshot Create(GarmeFen.Resources.CellSets.CellSetSnapshot snapshot, GarmeFen.Presentation.PivotTables.PivotTableSettings settings);
    }
    
    /// <summary>
    /// A two-dimensional grid that enumerates as a sequence of sequences. T is covariant (out), so
    /// a matrix of a class type can be read as a matrix of any of its base types.
    /// </summary>
    public interface IMatrix<out T> : IEnumerable<IEnumerable<T>>, IEnumerable {
        bool IsEmpty { get; }
        bool HasValues { get; }
        int Width { get; }
        int Height { get; }
        /// <summary>
        /// The indexer takes the column first and the row second, so this[2, 1] means column 2, row
        /// 1.
        /// </summary>
        T this[int column, int row] { get; }
    }
    
    public interface IPivotTableFormatter {
        bool IsMemberLevelGradientEnabled { get; }
        /// <summary>
        /// Returns a gradient color derived from a starting color and a member level;
        /// IsMemberLevelGradientEnabled is the flag exposed beside it.
        /// </summary>
        GarmeFen.Presentation.PivotTables.CellColor GetLevelGradientColor(GarmeFen.Presentation.PivotTables.CellColor color, int level);
        GarmeFen.Presentation.PivotTables.CellBorder TableBorder();
        string PrimaryColor { get; }
        string AlternateColor { get; }
        string DrillThroughPrimaryColor { get; }
        string DrillThroughAlternateColor { get; }
        GarmeFen.Presentation.PivotTables.CellHorizontalAlignment CellTextAlignment { get; }
        GarmeFen.Presentation.PivotTables.CellHorizontalAlignment ColumnHeaderTextAlignment { get; }
        GarmeFen.Presentation.PivotTables.CellHorizontalAlignment RowHeaderTextAlignment { get; }
    }
    
    /// <summary>
    /// Layout record for one header cell: its region, depth, depth span and length, and how far it
    /// spans horizontally and vertically.
    /// </summary>
    public interface IPivotTableHeaderNode {
        GarmeFen.Presentation.PivotTables.PivotTableRegion Region { get; }
        int Length { get; }
        int Depth { get; }
        int DepthSpan { get; }
        int HorizontalSpan { get; }
        int VerticalSpan { get; }
    }
    
    public interface IPivotTableHeaderTree : global::Pelvazo.Collections.Trees.ITree<GarmeFen.Presentation.PivotTables.IPivotTableNode> {
        int Depth { get; }
        int Length { get; }
        GarmeFen.Presentation.PivotTables.IPivotTableNode RootNode { get; }
        IEnumerable<GarmeFen.Presentation.PivotTables.IPivotTableNode> GetLeaves();
        /// <summary>
        /// Maps a tree node to its IPivotTableHeaderNode layout record.
        /// </summary>
        GarmeFen.Presentation.PivotTables.IPivotTableHeaderNode GetHeaderNode(GarmeFen.Presentation.PivotTables.IPivotTableNode node);
        /// <summary>
        /// Builds a matrix by calling getElement with a node, its header node and two integers. The
        /// caller's delegate decides what element type fills the grid.
        /// </summary>
        GarmeFen.Presentation.PivotTables.IMatrix<TElement> CreateMatrix<TElement>(global::System.Func<GarmeFen.Presentation.PivotTables.IPivotTableNode, GarmeFen.Presentation.PivotTables.IPivotTableHeaderNode, int, int, TElement> getElement);
    }
    
    public interface IPivotTableMatrixFormatter {
        /// <summary>
        /// Produces the full formatted matrix for the given settings flags. The factory already
        /// received an adapter and settings, and this call takes settings again.
        /// </summary>
        GarmeFen.Presentation.PivotTables.IPivotTableMatrix<GarmeFen.Presentation.PivotTables.FormattedPivotTableCell> CreateMatrix(GarmeFen.Presentation.PivotTables.PivotTableSettings settings);
        GarmeFen.Presentation.PivotTables.CellBorder TableBorder();
    }
    
    public interface IPivotTableMatrixFormatterFactory {
        GarmeFen.Presentation.PivotTables.IPivotTableMatrixFormatter Create(GarmeFen.Presentation.PivotTables.ICellSetSnapshotAdapter snapshot, GarmeFen.Presentation.PivotTables.PivotTableSettings settings);
    }
    
    /// <summary>
    /// Exposes four sub-matrices (column headers, content, row hierarchy headers and row headers)
    /// while still enumerating and indexing as one whole matrix.
    /// </summary>
    public interface IPivotTableMatrix<out T> : GarmeFen.Presentation.PivotTables.IMatrix<T>, IEnumerable<IEnumerable<T>> {
        GarmeFen.Presentation.PivotTables.IMatrix<T> ColumnHeaders { get; }
        GarmeFen.Presentation.PivotTables.IMatrix<T> Content { get; }
        GarmeFen.Presentation.PivotTables.IMatrix<T> RowHierarchyHeaders { get; }
        GarmeFen.Presentation.PivotTables.IMatrix<T> RowHeaders { get; }
        /// <summary>
        /// The row hierarchy header block reports its own width and height, separate from the
        /// matrix's Width and Height.
        /// </summary>
        int RowHierarchyHeadersWidth { get; }
        int RowHierarchyHeadersHeight { get; }
    }
    
    public interface IPivotTableNode : global::Pelvazo.Collections.Trees.ITreeNode<GarmeFen.Presentation.PivotTables.IPivotTableNode> {
        /// <summary>
        /// Value and Member are paired with HasValue and HasMember, so presence can be tested
        /// before reading them.
        /// </summary>
        global::Pelvazo.XpressionGrid.PartialTupleTreeNodeInfo Value { get; }
        global::Pelvazo.Query.CubeModel.IPelvazoMember Member { get; }
        bool HasValue { get; }
        bool HasMember { get; }
        bool IsSpacer { get; }
        bool IsBlank { get; }
        bool IsLeaf { get; }
        bool IsOnEdge { get; }
        bool IsAscendant { get; }
        bool IsAggregate { get; }
        bool IsSummary { get; }
        bool IsSummaryCellStyled { get; }
        bool IsUnderSummary { get; }
        bool IsMeasure { get; }
        string Caption { get; }
        string HierarchyName { get; }
        int Indents { get; }
        int MemberLevel { get; }
    }
    
    public interface IThemeComponentProvider {
        /// <summary>
        /// Looks up a theme component by string key and returns it as a string.
        /// </summary>
        string Get(string key);
    }
    
    /// <summary>
    /// Red is -1, Orange 0 and Green 1, so numeric comparison orders them Red &lt; Orange &lt;
    /// Green. An unassigned KpiStatus is Orange.
    /// </summary>
    public enum KpiStatus {
        Red = -1,
        Orange = 0,
        Green = 1,
    }
    
    [global::Pelvazo.Localization.LocalizableEnumAttribute(typeof(global::GarmeFen.Resources.CellSets.CellSetResourceText))]
    public enum MessageType {
        Undefined = 0,
        Information = 1,
        Warning = 2,
        Error = 3,
        Critical = 4,
    }
    
    /// <summary>
    /// General is 0 and so is the default numeric format.
    /// </summary>
    public enum NumericFormatType {
        General = 0,
        Fixed = 1,
        Standard = 2,
        Percent = 3,
        Scientific = 4,
    }
    
    /// <summary>
    /// The region passed to ICellSetSnapshotAdapter.GetHeaderFormatter and held by
    /// IPivotTableHeaderNode.
    /// </summary>
    public enum PivotTableRegion {
        Corner = 0,
        Column = 1,
        Row = 2,
        Content = 3,
    }
    
    [global::System.FlagsAttribute()]
    public enum PivotTableSettings {
        /// <summary>
        /// None sets no bit, so HasFlag(None) returns true for any value and cannot be used to
        /// detect an empty combination; compare with == None instead.
        /// </summary>
        None = 0,
        IncludeRowHeaders = 1,
        IncludeColumnHeaders = 2,
        ExcludeExpandedHeaders = 4,
        MemberLevelGradient = 8,
        FreezePanes = 16,
        IncludeAnnotations = 32,
        Styled = 64,
        // Named by 028's attachment generators (CSV and Excel exports).
        ExcludeHierarchyCaptions = 128,
        IgnoreTotalsOnFlatAxes = 256,
        ApplyValueFormattingToTextValues = 512,
        ResultMembersOnly = 1024,
        /// <summary>
        /// SeriesPerColumn at 2048 is the highest bit, so any combination of these flags stays at
        /// or below 4095.
        /// </summary>
        SeriesPerColumn = 2048,
    }
}

namespace GarmeFen.Presentation.PivotTables.CellFormatting {
    /// <summary>
    /// Header counterpart of IContentCellFormatter. It exposes the caption, indent count and both
    /// spans, and applies styling through the same formatter and style builder.
    /// </summary>
    public interface IHeaderCellFormatter {
        string Caption { get; }
        int Indents { get; }
        int HorizontalSpan { get; }
        int VerticalSpan { get; }
        void FormatHeader(GarmeFen.Presentation.PivotTables.IPivotTableFormatter pivotTableFormatter, GarmeFen.Presentation.PivotTables.CellStyleBuilder styleBuilder);
    }
}

namespace GarmeFen.Presentation.PivotTables.LiveExcel {
    public interface ICellSetEdmModelBuilder {
        /// <summary>
        /// Builds an OData EDM model from a modified resource and its snapshot.
        /// ICellSetODataResultBuilder takes the same pair to produce ODataRecord results.
        /// </summary>
        global::Pelvazo.Web.Core.OData.MappedEdmModel BuildModel(global::GarmeFen.Resources.CellSets.CellSetResource modifiedResource, global::GarmeFen.Resources.CellSets.CellSetSnapshot snapshot);
    }
    
    public interface ICellSetLiveExcelEvaluator {
        /// <summary>
        /// Evaluates a resource into a CellSetSnapshot, the snapshot type the model and result
        /// builders accept.
        /// </summary>
        global::GarmeFen.Resources.CellSets.CellSetSnapshot GetSnapshot(global::GarmeFen.Resources.CellSets.CellSetResource resource);
    }
    
    public interface ICellSetODataResultBuilder {
        ODataRecord[] GetResults(global::GarmeFen.Resources.CellSets.CellSetResource modifiedResource, global::GarmeFen.Resources.CellSets.CellSetSnapshot snapshot);
    }
}

namespace GarmeFen.Presentation.PivotTables.Styling {
    /// <summary>
    /// TSource is contravariant (in), so a setter written for a base style type can stand in where
    /// one for a derived type is required.
    /// </summary>
    public interface IExpressionSetter<in TSource> {
        global::GarmeFen.Presentation.PivotTables.Styling.QualifiedNameKey Key { get; }
        /// <summary>
        /// One overload takes no value and the other takes an explicit string.
        /// </summary>
        void SetValue(TSource style);
        void SetValue(TSource style, string value);
    }
    
    /// <summary>
    /// Root of the common-components branch of the theme key tree, reaching grid styles through
    /// Grids.
    /// </summary>
    public interface QNCommonComponents {
        GarmeFen.Presentation.PivotTables.Styling.QNGrids Grids { get; }
    }
    
    public interface QNGrids {
        GarmeFen.Presentation.PivotTables.Styling.StyleProperties Base { get; }
        GarmeFen.Presentation.PivotTables.Styling.StyleProperties Group { get; }
        GarmeFen.Presentation.PivotTables.Styling.StyleProperties Item { get; }
    }
    
    public interface QNHeader {
        /// <summary>
        /// Header styles come as a base style plus column, row, parent and summary variants for
        /// each axis.
        /// </summary>
        GarmeFen.Presentation.PivotTables.Styling.StyleProperties Base { get; }
        GarmeFen.Presentation.PivotTables.Styling.StyleProperties Column { get; }
        GarmeFen.Presentation.PivotTables.Styling.StyleProperties Row { get; }
        GarmeFen.Presentation.PivotTables.Styling.StyleProperties ParentColumn { get; }
        GarmeFen.Presentation.PivotTables.Styling.StyleProperties ParentRow { get; }
        GarmeFen.Presentation.PivotTables.Styling.StyleProperties SummaryColumn { get; }
        GarmeFen.Presentation.PivotTables.Styling.StyleProperties SummaryRow { get; }
    }
    
    public interface QNItems {
        GarmeFen.Presentation.PivotTables.Styling.StyleProperties Parent { get; }
        GarmeFen.Presentation.PivotTables.Styling.StyleProperties Summary { get; }
    }
    
    /// <summary>
    /// Pivot-table theme keys: a base style, item styles for parent and summary cells, and header
    /// styles by region.
    /// </summary>
    public interface QNPivotTable {
        GarmeFen.Presentation.PivotTables.Styling.StyleProperties Base { get; }
        GarmeFen.Presentation.PivotTables.Styling.QNItems Items { get; }
        GarmeFen.Presentation.PivotTables.Styling.QNHeader Header { get; }
    }
    
    public interface QNPortal {
        GarmeFen.Presentation.PivotTables.Styling.QNPivotTable PivotTable { get; }
    }
    
    /// <summary>
    /// Every property is typed object, so callers must cast each value to the type they expect.
    /// </summary>
    public interface StyleProperties {
        object BackgroundColor { get; }
        object FontFace { get; }
        object FontSize { get; }
        object FontWeight { get; }
        object FontStyle { get; }
        object FontColor { get; }
        object Margin { get; }
        object TextAlign { get; }
        object BorderTopStyle { get; }
        object BorderTopWidth { get; }
        object BorderTopColor { get; }
        object BorderBottomStyle { get; }
        object BorderBottomWidth { get; }
        object BorderBottomColor { get; }
        object VerticalAlign { get; }
        object TextDecoration { get; }
        object TopBorderStyle { get; }
        object TopBorderWidth { get; }
        object TopBorderColor { get; }
        object LeftBorderStyle { get; }
        object LeftBorderWidth { get; }
        object LeftBorderColor { get; }
        object VerticalBorderStyle { get; }
        object VerticalBorderWidth { get; }
        object VerticalBorderColor { get; }
        object HorizontalBorderStyle { get; }
        object HorizontalBorderWidth { get; }
        object HorizontalBorderColor { get; }
    }
    
    /// <summary>
    /// Top of the theme key tree. For example, Portal.PivotTable.Header.SummaryRow reaches the
    /// StyleProperties for summary row headers, and CommonComponents.Grids.Item reaches those for
    /// grid items.
    /// </summary>
    public interface ThemeKeys {
        GarmeFen.Presentation.PivotTables.Styling.QNCommonComponents CommonComponents { get; }
        GarmeFen.Presentation.PivotTables.Styling.QNPortal Portal { get; }
    }
}

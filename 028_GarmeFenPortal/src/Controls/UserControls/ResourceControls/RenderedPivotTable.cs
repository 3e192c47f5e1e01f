/*
 * Builds the HTML output of a pivot table from a cell set snapshot: a table of column headers, row
 * headers and data cells, an optional ordered list of footnotes for annotated cells, and a style
 * element holding generated CSS. Each public static Build method checks its arguments, constructs
 * an instance and renders it. Rendering first marks which visible nodes of the column and row
 * trees fall inside the requested window, then adds header rows, data rows and footnotes, and
 * builds the style element last. The builders share per-instance state: a CSS generator that
 * collects rules from every step, sibling group ids, the deepest row indent, cached counts and
 * HTML-detection results, and a map from annotated cells to their controls. Visibility counts and
 * the rendered flag live on the snapshot's tree nodes and are reset at the start of each range
 * render.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Colors;
using Pelvazo.CubeModel;
using Pelvazo.CubeModel.Factory;
using Pelvazo.DependencyInjection;
using Pelvazo.Exceptions;
using Pelvazo.Helpers;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    /// <summary>
    /// A container class for all of the total possible rendering output of
    /// PivotTable.
    /// </summary>
    public partial class RenderedPivotTable
    {
        /// <summary>
        /// Used for theme lookups (colours, margins, gradient switch) and for evaluating typed cell
        /// style values.
        /// </summary>
        private readonly IThemeManager _themeManager;
        /// <summary>
        /// Option flags read by the boolean properties below; the error and empty builds pass None.
        /// </summary>
        private readonly PivotTableOptions options;
        /// <summary>
        /// Collects every CSS rule added while rendering; BuildStyleTag serializes it into Style,
        /// so it must run after all other steps.
        /// </summary>
        private readonly PivotTableCssGenerator _styleGenerator;
        /// <summary>
        /// Assigned only by the constructor that takes a cell set, so it stays null for error and
        /// empty builds.
        /// </summary>
        private readonly PivotTableStyleBuilder _styleBuilder;
        /// <summary>
        /// Decides whether a query part yields HTML content; its results are cached per part in
        /// _isHtml.
        /// </summary>
        private readonly HtmlQueryPartDetector _htmlQueryPartDetector;

        /// <summary>
        /// Next id handed out by GetSiblingGroupId; ids start at 0 and grow by one for each new
        /// parent address.
        /// </summary>
        private int newSiblingGroupId;
        /// <summary>
        /// Maps a parent address to its sibling group id, so headers that share a parent get the
        /// same sibling-group CSS class.
        /// </summary>
        private readonly Dictionary<NodeAddress, int> _siblingGroups = new Dictionary<NodeAddress, int>();
        /// <summary>
        /// Largest indent count seen by BuildRowHeader; BuildStyleTag writes one indent rule for
        /// each count from 0 up to this value.
        /// </summary>
        private int maxRowIndent;
        /// <summary>
        /// Added to footnote numbers so a range rendered after earlier ranges continues their
        /// numbering; set only by the range Build overload.
        /// </summary>
        private int footnotesOffset;
        /// <summary>
        /// Lazy caches for the two properties below; null means not yet computed.
        /// </summary>
        private bool? _columnsContainResourcePart;
        private bool? _rowsContainResourcePart;

        /// <summary>
        /// Size given to headers when inline resource parts are present: this width goes to column
        /// headers, the height below to row headers.
        /// </summary>
        internal const string DefaultInlineResourceWidth = "150px";
        internal const string DefaultInlineResourceHeight = "100px";

        /// <summary>
        /// Annotated data cells and the cells that display them, in the order BuildDataCell added
        /// them; values receive footnote superscripts and keys feed the footnote list.
        /// </summary>
        private readonly IDictionary<AnnotatedCell, HtmlContainerControl> _annotatedCellControls = new Dictionary<AnnotatedCell, HtmlContainerControl>();
        /// <summary>
        /// Set by Render or RenderError; for the no-data and error cases it holds a one-cell
        /// message table.
        /// </summary>
        public HtmlTable Table { get; internal set; }
        /// <summary>
        /// Stays null unless the AnnotationsAsFootnotes option is set and a non-empty cell set is
        /// rendered.
        /// </summary>
        public HtmlGenericControl Footnotes { get; internal set; }
        /// <summary>
        /// Style element holding the generated CSS; empty when there is no data or an error was
        /// rendered.
        /// </summary>
        public HtmlGenericControl Style { get; internal set; }
        public IEnumerable<AnnotatedCell> Annotations
        {
            get { return _annotatedCellControls.Keys; }
        }

        /// <summary>
        /// Null for the error and empty builds, which is how Render and BuildNoDataTable tell those
        /// cases apart.
        /// </summary>
        private CellSetSnapshot CellSet { get; }

        private CellSetResource ResourceInstance
        {
            get { return CellSet.ResourceInstance; }
        }

        private bool NumberedRows
        {
            get { return options.HasFlag(PivotTableOptions.NumberedRows); }
        }

        private bool RenderSelectors
        {
            get { return options.HasFlag(PivotTableOptions.ShowSelectors); }
        }

        /// <summary>
        /// Needs both the global sign-flipping switch and the option flag.
        /// </summary>
        private bool RenderAdjustmentIndicators
        {
            get { return ResourceSwitch.SignFlipping.Enabled && options.HasFlag(PivotTableOptions.ShowAdjustmentIndicators); }
        }

        private bool RowHeadersOnly
        {
            get { return options.HasFlag(PivotTableOptions.RowHeadersOnly); }
        }

        private bool ColumnHeadersOnly
        {
            get { return options.HasFlag(PivotTableOptions.ColumnHeadersOnly); }
        }

        private bool AnnotationsAsFootnotes
        {
            get { return options.HasFlag(PivotTableOptions.AnnotationsAsFootnotes); }
        }

        /// <summary>
        /// Inverted flag: sorting icons are drawn unless the DisableSorting option is set.
        /// </summary>
        private bool RenderSortingIcons
        {
            get { return !options.HasFlag(PivotTableOptions.DisableSorting); }
        }

        /// <summary>
        /// Inverted flag: expand/collapse anchors are drawn unless HideExpandCollapse is set.
        /// </summary>
        private bool RenderExpandCollapse
        {
            get { return !options.HasFlag(PivotTableOptions.HideExpandCollapse); }
        }

        private bool DrillThroughStyles
        {
            get { return options.HasFlag(PivotTableOptions.DrillThroughStyles); }
        }

        /// <summary>
        /// True when any leaf column node resolves to a ResourcePart with default inline display;
        /// AddRowHeaderStyle then gives every row header the default inline height. Computed on
        /// first read and cached in the nullable field.
        /// </summary>
        private bool ColumnsContainResourcePart
        {
            get
            {
                return (_columnsContainResourcePart ?? (_columnsContainResourcePart = CellSet.ColumnTree.LeafNodesOnly.Any(n => n.FindResourcePart(ResourceInstance.Query).IfIs<ResourcePart>(rp => rp.DisplayType == InlineResourceDisplay.Default)))).Value;
            }
        }

        /// <summary>
        /// True when any leaf row node resolves to a ResourcePart with default inline display;
        /// AddColumnHeaderStyle then gives every column header the default inline width. Cached
        /// like the column variant.
        /// </summary>
        private bool RowsContainResourcePart
        {
            get
            {
                return (_rowsContainResourcePart ?? (_rowsContainResourcePart = CellSet.RowTree.LeafNodesOnly.Any(n => n.FindResourcePart(ResourceInstance.Query).IfIs<ResourcePart>(rp => rp.DisplayType == InlineResourceDisplay.Default)))).Value;
            }
        }

        /// <summary>
        /// Renders every visible column and row of the cell set; only cellSet and themeManager are
        /// checked here.
        /// </summary>
        public static RenderedPivotTable Build(CellSetSnapshot cellSet, IThemeManager themeManager, string contentBlockId, PivotTableOptions options)
        {
            if (cellSet == null)
            {
                throw new ArgumentNullException("cellSet");
            }

            if (themeManager == null)
            {
                throw new ArgumentNullException("themeManager");
            }

            var builder = new RenderedPivotTable(cellSet, themeManager, contentBlockId, options);
            builder.Render();
            return builder;
        }

        /// <summary>
        /// Renders a window of columns colStart..colEnd-1 and rows rowStart..rowEnd-1, since ends
        /// are used as Skip/Take bounds. The footnotes offset is set before Render runs, so with an
        /// offset of 3 the first superscript is 4.
        /// </summary>
        public static RenderedPivotTable Build(CellSetSnapshot cellSet, IThemeManager themeManager, string contentBlockId, int colStart, int rowStart, int colEnd, int rowEnd, int footnotesOffset, PivotTableOptions options)
        {
            if (cellSet == null)
            {
                throw new ArgumentNullException("cellSet");
            }

            if (contentBlockId.IsNullOrEmpty())
            {
                throw new ArgumentNullException("contentBlockId");
            }

            if (themeManager == null)
            {
                throw new ArgumentNullException("themeManager");
            }

            var builder = new RenderedPivotTable(cellSet, themeManager, contentBlockId, options) { footnotesOffset = footnotesOffset };
            builder.Render(colStart, rowStart, colEnd, rowEnd);
            return builder;
        }

        /// <summary>
        /// Builds a result that shows the error's message in the no-data table; no cell set is
        /// attached.
        /// </summary>
        public static RenderedPivotTable Build(IThemeManager themeManager, string contentBlockId, LocalizedException error)
        {
            if (themeManager == null)
            {
                throw new ArgumentNullException("themeManager");
            }

            if (contentBlockId.IsNullOrEmpty())
            {
                throw new ArgumentNullException("contentBlockId");
            }

            if (error == null)
            {
                throw new ArgumentNullException("error");
            }

            var builder = new RenderedPivotTable(themeManager, contentBlockId, PivotTableOptions.None);
            builder.RenderError(error);
            return builder;
        }

        /// <summary>
        /// Used by snapshot history to assemble a blank rendering as a replacement for
        /// one that can't be retrieved.
        /// </summary>
        /// <param name="themeManager"></param>
        /// <param name="contentBlockId"></param>
        /// <returns></returns>
        public static RenderedPivotTable BuildEmpty([NotNull] IThemeManager themeManager, [NotNull] string contentBlockId)
        {
            if (themeManager == null)
            {
                throw new ArgumentNullException("themeManager");
            }

            if (contentBlockId == null)
            {
                throw new ArgumentNullException("contentBlockId");
            }

            // With no cell set, Render takes its no-data branch, so the zero range is never used;
            // the result is the no-data label table and an empty style element.
            var builder = new RenderedPivotTable(themeManager, contentBlockId, PivotTableOptions.None);
            builder.Render(0, 0, 0, 0);
            return builder;
        }

        /// <summary>
        /// Shared setup for every build: the CSS generator is tied to the content block id; CellSet
        /// and _styleBuilder are left unset.
        /// </summary>
        private RenderedPivotTable(IThemeManager themeManager, string contentBlockId, PivotTableOptions options)
        {
            _themeManager = themeManager;
            _styleGenerator = new PivotTableCssGenerator(themeManager, contentBlockId);
            _htmlQueryPartDetector = new HtmlQueryPartDetector(new QueryPartReferenceFollower());
            this.options = options;
        }

        /// <summary>
        /// CellSet must be assigned before _styleBuilder is created, because ResourceInstance reads
        /// it.
        /// </summary>
        private RenderedPivotTable(CellSetSnapshot cellSet, IThemeManager themeManager, string contentBlockId, PivotTableOptions options) : this(themeManager, contentBlockId, options)
        {
            CellSet = cellSet;
            _styleBuilder = new PivotTableStyleBuilder(_styleGenerator, _themeManager, ResourceInstance.PivotTableAppearance);
        }

        /// <summary>
        /// Leaves the theme manager, options and generators at their defaults; only the field
        /// initializers run.
        /// </summary>
        internal RenderedPivotTable()
        {
            
        }
        /// <summary>
        /// The end indexes are the counts of visible nodes, so the window covers the whole table.
        /// </summary>
        private void Render()
        {
            var colEnd = CellSet.VisibleColumnNodes.Count();
            var rowEnd = CellSet.VisibleRowNodes.Count();
            Render(0, 0, colEnd, rowEnd);
        }

        /// <summary>
        /// Order matters: visibility counts are reset before anything reads them, and BuildStyleTag
        /// runs last because every earlier step adds CSS rules.
        /// </summary>
        private void Render(int colStart, int rowStart, int colEnd, int rowEnd)
        {
            // No data: a message table and an empty style element; Footnotes stays null and no
            // headers are built.
            if (CellSet == null || CellSet.IsEmpty)
            {
                Table = BuildNoDataTable(CellSetText.Label_NoData);
                Style = new HtmlGenericControl("style");
                return;
            }

            // Skip(1) leaves the root alone; -1 marks every other node as not yet counted, so
            // GetCountOfVisibleLeaves recomputes it for this window.
            CellSet.ColumnTree.PreOrder.Skip(1).ForEach(n => n.NodeValue.VisibleLeavesBelowMe = -1);
            CellSet.RowTree.PreOrder.Skip(1).ForEach(n => n.NodeValue.VisibleLeavesBelowMe = -1);

            // Only the visible nodes inside the window count as 1; other leaves later resolve to
            // 0. For a window of columns 2..5, visible columns 2, 3 and 4 get 1.
            CellSet.VisibleColumnNodes.Skip(colStart).Take(colEnd - colStart).ForEach(n => n.NodeValue.VisibleLeavesBelowMe = 1);
            CellSet.VisibleRowNodes.Skip(rowStart).Take(rowEnd - rowStart).ForEach(n => n.NodeValue.VisibleLeavesBelowMe = 1);

            // Cleared so AddRowHeaders emits each row header once, on the first row it spans.
            CellSet.RowTree.PreOrder.Skip(1).ForEach(n => n.NodeValue.HasBeenRendered = false);
            // Runs after the visibility reset because it skips header subtrees with no visible
            // leaves.
            CalculateConditionalHeaderFormatting();
            Table = CreateTable(RenderSelectors, DrillThroughStyles);
            AddMemberLevelStyles();
            AddColumnHeaders(colStart, colEnd);
            // With ColumnHeadersOnly no body rows are built, so no data cells, annotations or
            // superscripts exist.
            if (!ColumnHeadersOnly)
            {
                AddTableRows(colStart, rowStart, colEnd, rowEnd);
            }

            if (AnnotationsAsFootnotes)
            {
                BuildFootnotes();
            }

            BuildStyleTag();
        }

        /// <summary>
        /// Every table gets the base table class and "ptm"; the selector class and "dt" depend on
        /// the flags. The inline absolute position is always set.
        /// </summary>
        private static HtmlTable CreateTable(bool renderSelectors, bool drillThroughStyles)
        {
            var table = new HtmlTable { CellSpacing = 0 };
            var classList = new List<string> { PivotTableCssHelper.TableClass, "ptm" };
            if (renderSelectors)
            {
                classList.Add(PivotTableCssHelper.TableSelectCellClass);
            }

            if (drillThroughStyles)
            {
                classList.Add("dt");
            }

            table.Attributes.Add("class", classList.Join(" "));
            table.Attributes["style"] = "position: absolute;";
            return table;
        }

        private void RenderError(LocalizedException error)
        {
            Table = BuildNoDataTable(error.Message);
            Style = new HtmlGenericControl("style");
        }

        /// <summary>
        /// When a cell set exists and the resource displays a chart, a bare table without the
        /// message is returned.
        /// </summary>
        private HtmlTable BuildNoDataTable(string message)
        {
            if ((CellSet != null) && ResourceInstance.DisplayChart)
            {
                return new HtmlTable();
            }

            var table = CreateTable(false, false);
            table.Attributes["class"] += " empty";
            var cell = new HtmlTableCell();
            cell.Style[HtmlTextWriterStyle.TextAlign] = "center";
            cell.Style[HtmlTextWriterStyle.BorderStyle] = "none";
            cell.Style[HtmlTextWriterStyle.FontSize] = "13.5px";
            cell.Style[HtmlTextWriterStyle.Padding] = "0";
            cell.Style[HtmlTextWriterStyle.Color] = "gray";
            // The message is converted with ToHtml rather than written raw.
            cell.InnerHtml = message.ToHtml();
            var tableRow = new HtmlTableRow();
            tableRow.Cells.Add(cell);
            table.Rows.Add(tableRow);
            table.Style[HtmlTextWriterStyle.BorderStyle] = "none";
            table.Style[HtmlTextWriterStyle.Padding] = "5px";
            return table;
        }

        /// <summary>
        /// Adds one header row per column header level. Hierarchy (corner) headers and the column
        /// selector cell go only into the first row and span every header row.
        /// </summary>
        private void AddColumnHeaders(int colStart, int colEnd)
        {
            // Headers in this node's ancestry get the "lc" class. Last() needs at least one column
            // in the window.
            var lastColumn = CellSet.VisibleColumnNodes.Skip(colStart).Take(colEnd - colStart).Last();

            for (var level = 1; level <= CellSet.ColumnHeaderDepth; level++)
            {
                var headerRow = BuildColumnHeaderRow(level);
                Table.Rows.Add(headerRow);

                // Corner cells are added only to level 1 because their row span covers all header
                // levels. With RowHeadersOnly the method returns here, so only the corner cells
                // and no column selectors are emitted.
                if (level == 1 && !ColumnHeadersOnly)
                {
                    AddHierarchyHeaders(headerRow);
                    if (RowHeadersOnly)
                    {
                        return;
                    }

                    if (RenderSelectors)
                    {
                        headerRow.Cells.Add(BuildColumnHeaderSelector());
                    }
                }

                // col is the absolute index of the next header's first column. For a window of
                // 2..5, a level-1 node spanning columns 0..3 has 2 visible leaves, is placed at
                // col 2 with colspan 2, and col becomes 4.
                var col = colStart;
                foreach (var node in CellSet.ColumnTree.GetEnumeratorForNodesAtLevel(level))
                {
                    var countOfVisibleLeaves = GetCountOfVisibleLeaves(node);
                    if (countOfVisibleLeaves > 0)
                    {
                        // Spacer nodes and non-measure nodes under a summary advance col but get
                        // no cell of their own.
                        if (!node.NodeValue.IsSpacer && !node.IsNonMeasureUnderSummary())
                        {
                            var cell = BuildColumnHeader(node, level, col, countOfVisibleLeaves, lastColumn.Ancestry().Contains(node));
                            headerRow.Cells.Add(cell);
                        }

                        col += countOfVisibleLeaves;
                    }

                    // Stops once the window's end is reached instead of walking the rest of the
                    // level.
                    if (col >= colEnd)
                    {
                        break;
                    }
                }
            }

            // The selector row goes after all header rows and is skipped when only column headers
            // are drawn.
            if (RenderSelectors && (ColumnHeadersOnly == false))
            {
                AddColumnSelectors(colStart, colEnd);
            }
        }

        /// <summary>
        /// Only the last header level gets the master cell height rule.
        /// </summary>
        private HtmlTableRow BuildColumnHeaderRow(int level)
        {
            var headerRow = new HtmlTableRow();
            if (level == CellSet.ColumnHeaderDepth)
            {
                AddColumnHeaderRowStyle(level);
            }

            headerRow.Attributes["class"] = PivotTableCssHelper.ColumnHeaderRowClass + " " + PivotTableCssHelper.HeaderLevelToClass(level);
            return headerRow;
        }

        /// <summary>
        /// Spans every header row, matching the hierarchy headers beside it.
        /// </summary>
        private HtmlTableCell BuildColumnHeaderSelector()
        {
            return new HtmlTableCell { RowSpan = CellSet.ColumnHeaderDepth, InnerHtml = string.Empty, Attributes = { ["class"] = PivotTableCssHelper.ColumnHeaderSelectorCellClass } };
        }

        /// <summary>
        /// With numbered rows there is one row header column, so only the last hierarchy gets a
        /// header, keeping its own index for the CSS class.
        /// </summary>
        private void AddHierarchyHeaders(HtmlTableRow headerRow)
        {
            if (NumberedRows)
            {
                headerRow.Cells.Add(BuildHierarchyHeader(CellSet.RowHierarchies.Last(), CellSet.RowHierarchies.Count() - 1));
                return;
            }

            CellSet.RowHierarchies.ForEach((node, i) => headerRow.Cells.Add(BuildHierarchyHeader(node, i)));
        }

        /// <summary>
        /// The node's address hash in the form the client sends back in its selections (read with
        /// NodeAddressHash.Parse).
        /// </summary>
        private static string GetClientSideAddressHash(NTreeNode<PartialTupleTreeNodeInfo> node) => node.NodeValue.Address.Hash.ToString();

        /// <summary>
        /// With RowHeadersOnly the corner cell is a zero-size placeholder with no caption;
        /// otherwise it spans all header rows and shows the caption (empty when numbered) behind a
        /// no-expand anchor.
        /// </summary>
        private HtmlTableCell BuildHierarchyHeader(NTreeNode<PartialTupleTreeNodeInfo> node, int sectionIndex)
        {
            var headerCell = new HtmlTableCell();
            headerCell.Attributes["data-hash"] = GetClientSideAddressHash(node);
            headerCell.RowSpan = RowHeadersOnly ? 1 : CellSet.ColumnHeaderDepth;
            if (RowHeadersOnly)
            {
                headerCell.Style[HtmlTextWriterStyle.Padding] = "0";
                headerCell.Style[HtmlTextWriterStyle.BorderWidth] = "0";
                headerCell.Style[HtmlTextWriterStyle.Height] = "0";
            }
            else
            {
                headerCell.InnerHtml = NumberedRows ? string.Empty : CreateRenderedNodeCaption(node, false);
                // AddAt(0) places the anchor before the caption set just above.
                headerCell.Controls.AddAt(0, BuildExpandCollapseButton(ExpandableState.NoExpand));
            }

            AddHierarchyHeaderStyle(node, sectionIndex);
            // Hierarchy headers always carry member level 0 and the no-expand state class.
            var classList = new List<string> { PivotTableCssHelper.HeaderClass, PivotTableCssHelper.RowHeaderSectionHeaderClass, PivotTableCssHelper.RowHeaderColumnToClass(sectionIndex), PivotTableCssHelper.MemberLevelToClass(0), PivotTableCssHelper.ExpandableStateToClass(ExpandableState.NoExpand) };
            headerCell.Attributes.Add("class", classList.Join(" "));
            return headerCell;
        }

        /// <summary>
        /// Given a header node and its target display position,
        /// add a header cell and its details.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="level">depth in the header tree (row index in the table display)</param>
        /// <param name="col"></param>
        /// <param name="colSpan"></param>
        /// <param name="isLastColumn">Whether this column is the last column being displayed</param>
        /// <returns></returns>
        private HtmlTableCell BuildColumnHeader(NTreeNode<PartialTupleTreeNodeInfo> node, int level, int col, int colSpan, bool isLastColumn)
        {
            var headerCell = new HtmlTableCell();
            headerCell.Attributes["data-hash"] = GetClientSideAddressHash(node);
            // A node that covers several tree levels fills that many header rows.
            var levelSpan = node.GetLevelSpan();
            headerCell.RowSpan = levelSpan;
            headerCell.ColSpan = colSpan;
            // Column headers may render their caption as a link (renderLink is true).
            headerCell.InnerHtml = CreateRenderedNodeCaption(node, true);
            if (RenderExpandCollapse)
            {
                // Inserted at index 0 so the expand/collapse anchor comes before the caption;
                // sorting anchors are appended after it.
                headerCell.Controls.AddAt(0, BuildExpandCollapseButton(node.NodeValue.ExpandableState));
            }

            AddSortingButtons(node, headerCell, false);
            var lNum = GetNodeLNum(node);

            AddColumnHeaderStyle(node, level, lNum, col, isLastColumn);

            // "lh" marks nodes that are a row or column in their own right, "nlh" the others.
            var classList = new List<string> { PivotTableCssHelper.HeaderClass, PivotTableCssHelper.ColumnHeaderClass, PivotTableCssHelper.HeaderLevelsToClass(level, levelSpan), PivotTableCssHelper.ColumnsToHeaderClasses(col, colSpan), PivotTableCssHelper.ExpandableStateToClass(node.NodeValue.ExpandableState), node.IsRowOrColumn() ? "lh" : "nlh" };
            if (node.NodeValue.IsExpandedOrCollapsed)
            {
                classList.Add("isexp");
            }

            if (node.NodeValue.ExpansionSuppressed)
            {
                classList.Add("he");
            }

            // GetSortedClass returns an empty string for unsorted headers; NotNullOrEmpty below
            // drops it.
            classList.Add(GetSortedClass(node));
            classList.Add(PivotTableCssHelper.MemberLevelToClass(lNum));
            classList.Add(PivotTableCssHelper.SiblingGroupIdToClass(GetSiblingGroupId(node)));
            // "chp" marks headers whose nearest non-spacer node is an aggregate.
            if (node.GetClosestNonSpacer().IsAggregate())
            {
                classList.Add("chp");
            }

            classList.Add(PivotTableCssHelper.HeaderSummaryClass(node.NodeValue.SummaryType, node.NodeValue.ExpandableState));
            if (IsHidden(node, AxisIndex.XAxis))
            {
                classList.Add("hid");
            }

            if (node.IsBlank())
            {
                classList.Add("blank");
            }

            if (isLastColumn)
            {
                classList.Add("lc");
            }

            // "flp" marks members whose sign is flipped in the query, and only when adjustment
            // indicators are enabled.
            if (RenderAdjustmentIndicators && node.HasMember() && ResourceInstance.Query.SignFlips.Contains(node.NodeValue.Member))
            {
                classList.Add("flp");
            }

            classList.Add("ui-draggable");

            headerCell.Attributes.Add("class", classList.NotNullOrEmpty().Join(" "));
            return headerCell;
        }

        /// <summary>
        /// Builds one selector row: the row-header corner selector, the master select cell, then
        /// one selector per node at the deepest header level that has visible leaves, advancing col
        /// by that node's leaf count.
        /// </summary>
        private void AddColumnSelectors(int colStart, int colEnd)
        {
            var lastColumnNode = CellSet.VisibleColumnNodes.Skip(colStart).Take(colEnd - colStart).Last();
            var level = CellSet.ColumnHeaderDepth;
            var row = new HtmlTableRow();
            row.Attributes["class"] = PivotTableCssHelper.HeaderLevelToClass(level) + " " + PivotTableCssHelper.ColumnSelectorRowClass;
            row.Cells.Add(BuildRowHeaderSelector());
            AddMasterSelectCell(row);

            var col = colStart;
            foreach (var node in CellSet.ColumnTree.GetEnumeratorForNodesAtLevel(level))
            {
                var countOfVisibleLeaves = GetCountOfVisibleLeaves(node);
                if (countOfVisibleLeaves > 0)
                {
                    var cell = BuildColumnSelector(col, lastColumnNode.Ancestry().Contains(node));
                    row.Cells.Add(cell);
                    col += countOfVisibleLeaves;
                }

                if (col >= colEnd)
                {
                    break;
                }
            }

            Table.Rows.Add(row);
        }

        /// <summary>
        /// Spans all row header columns, or one column when rows are numbered.
        /// </summary>
        private HtmlTableCell BuildRowHeaderSelector()
        {
            return new HtmlTableCell { ColSpan = NumberedRows ? 1 : CellSet.RowHierarchies.Count(), InnerHtml = string.Empty, Attributes = { ["class"] = PivotTableCssHelper.RowHeaderSelectorCellClass } };
        }

        private static void AddMasterSelectCell(HtmlTableRow row)
        {
            var masterSelectCell = new HtmlTableCell();
            masterSelectCell.InnerHtml = string.Empty;
            masterSelectCell.Attributes.Add("class", PivotTableCssHelper.MasterSelectCellClass);
            row.Cells.Add(masterSelectCell);
        }

        private static HtmlTableCell BuildColumnSelector(int col, bool isLastColumn)
        {
            var cell = new HtmlTableCell { InnerHtml = string.Empty };
            var classList = new List<string> { PivotTableCssHelper.ColumnSelectorCellClass, PivotTableCssHelper.ColumnToSelectorClass(col) };
            if (isLastColumn)
            {
                classList.Add("lc");
            }

            cell.Attributes.Add("class", classList.Join(" "));
            return cell;
        }

        /// <summary>
        /// row and col are absolute indexes starting at rowStart and colStart, so CSS classes stay
        /// the same whichever window is rendered.
        /// </summary>
        private void AddTableRows(int colStart, int rowStart, int colEnd, int rowEnd)
        {
            // Arrays allow Last() and repeated iteration of the column set for every row; both
            // need at least one element.
            var rowSet = CellSet.VisibleRowNodes.Skip(rowStart).Take(rowEnd - rowStart).ToArray();
            var colSet = CellSet.VisibleColumnNodes.Skip(colStart).Take(colEnd - colStart).ToArray();
            var lastRow = rowSet.Last();
            var lastColumn = colSet.Last();
            var row = rowStart;

            foreach (var rowNode in rowSet)
            {
                var tableRow = new HtmlTableRow();
                // Alternation uses the absolute row index, so striping continues across windows.
                tableRow.Attributes["class"] = PivotTableCssHelper.RowToClass(row) + " " + AlternatingRowClass(row);
                AddRowHeaders(rowNode, tableRow, row, lastRow);
                if (RowHeadersOnly == false)
                {
                    var col = colStart;
                    foreach (var colNode in colSet)
                    {
                        // Last-row and last-column flags are checked against the ancestry of the
                        // window's final row and column nodes.
                        var tableCell = BuildDataCell(row, col, rowNode, colNode, lastRow.Ancestry().Contains(rowNode), lastColumn.Ancestry().Contains(colNode));
                        tableRow.Cells.Add(tableCell);
                        col++;
                    }
                }

                Table.Rows.Add(tableRow);
                row++;
            }

            // Superscripts are added only after every data cell exists, since their numbers depend
            // on the ordering of all annotations.
            AddFootnotesToHtml();
        }

        /// <summary>
        /// Even absolute rows get "pr" and odd rows "ar"; for example row 4 gets "pr".
        /// </summary>
        private static string AlternatingRowClass(int row)
        {
            return row % 2 == 0 ? "pr" : "ar";
        }

        /// <summary>
        /// Numbers run from 1 + footnotesOffset in the order of GetOrderedAnnotations, which
        /// BuildFootnotes also uses, so superscripts and list items line up.
        /// </summary>
        private void AddFootnotesToHtml()
        {
            var footnoteNumber = 1 + footnotesOffset;
            foreach (var kvp in GetOrderedAnnotations())
            {
                kvp.Value.InnerHtml += $"<sup>{footnoteNumber++}</sup>";
            }
        }

        /// <summary>
        /// Sorts by print-design page index, then row, then column, so footnotes follow page order
        /// before grid order.
        /// </summary>
        private IDictionary<AnnotatedCell, HtmlContainerControl> GetOrderedAnnotations()
        {
            return _annotatedCellControls.OrderBy(kvp => ResourceInstance.PrintDesign.GetCellPageIndex(kvp.Key.Row, kvp.Key.Column)).ThenBy(kvp => kvp.Key.Row).ThenBy(kvp => kvp.Key.Column).ToDictionary();
        }

        /// <summary>
        /// The content of a cell comes from the snapshot; classes and CSS rules are added for its
        /// absolute position. Throws when a non-blank cell is missing from the snapshot.
        /// </summary>
        private HtmlTableCell BuildDataCell(int row, int col, NTreeNode<PartialTupleTreeNodeInfo> rowNode, NTreeNode<PartialTupleTreeNodeInfo> colNode, bool isLastRow, bool isLastColumn)
        {
            // Blank cells are those on a blank row or column, or a summary crossed with a member
            // property; they show only an inline annotation and are never tracked as footnotes.
            var rowOrColumnIsBlank = rowNode.IsBlank() || colNode.IsBlank() || IsMemberPropertySummary(rowNode, colNode);
            var cell = new HtmlTableCell();
            // cellAddress drives styling and HTML detection; annotations use a separate address
            // from BuildCellAddressForAnnotationOrInlineKpi.
            var cellAddress = CellSet.BuildCellAddress(colNode, rowNode);
            var cellAddressForAnnotation = CellSet.BuildCellAddressForAnnotationOrInlineKpi(colNode, rowNode);
            var annotation = ResourceInstance.CellAnnotations.Get(cellAddressForAnnotation);
            IFormattedCell cellData = null;

            if (rowOrColumnIsBlank)
            {
                if (annotation.IsNotEmpty())
                {
                    cell.InnerHtml = AnnotationAsHtml(annotation.Value);
                }
            }
            else
            {
                if (annotation.IsNotEmpty())
                {
                    // The annotation becomes the tooltip, but the error and NaN branches below
                    // overwrite it.
                    cell.Attributes["title"] = annotation.Value;
                }

                cellData = CellSet.Cell(colNode, rowNode);
                if (cellData != null)
                {
                    // Errors show a fixed label, with the error message as tooltip.
                    if (cellData.HasError)
                    {
                        cell.InnerText = ControlText.PivotTable_Error;
                        cell.Attributes["title"] = cellData.ErrorMessage;
                    }
                    else
                    {
                        if (cellData.Content.HasNumericValue)
                        {
                            // Real numbers show their formatted value; non-real ones show a NaN
                            // label when the text equals the current culture's NaN symbol, else
                            // their own text, and both get the NaN tooltip.
                            if (cellData.Content.IsRealNumber)
                            {
                                cell.InnerText = cellData.Content.FormattedValue;
                            }
                            else
                            {
                                if (cellData.Content.FormattedValue == CurrentCultures.Formatting.NumberFormat.NaNSymbol)
                                {
                                    cell.InnerText = ControlText.Label_NaN;
                                }
                                else
                                {
                                    cell.InnerText = cellData.Content.FormattedValue;
                                }

                                cell.Attributes["title"] = ControlText.Tooltip_NaN;
                            }
                        }
                        else
                        {
                            if (cellData.Content.FormattedValue.IsNotEmpty())
                            {
                                // Values from HTML query parts are written as markup; other text
                                // goes through InnerText.
                                if (IsHtmlCell(cellAddress))
                                {
                                    cell.InnerHtml = cellData.Content.FormattedValue;
                                }
                                else
                                {
                                    cell.InnerText = cellData.Content.FormattedValue;
                                }
                            }
                            else
                            {
                                // Empty text takes the theme's empty-cell default; NullIfEmpty
                                // turns an empty theme value into null.
                                cell.InnerHtml = ResourceInstance.ResourceTheme[ThemeComponents.Portal.PivotTable.Formatting.EmptyCellDefaultValue].NullIfEmpty();
                            }
                        }
                    }
                }
                else
                {
                    throw new InvalidOperationException("Tried to render a cell that wasn't in the snapshot");
                }
            }

            if (annotation.IsNotEmpty() && !rowOrColumnIsBlank)
            {
                // Registered with absolute row and column so footnote ordering and print pages
                // line up with the full grid.
                _annotatedCellControls.Add(new AnnotatedCell(row, col, annotation.Value), cell);
            }

            // Adds the cell's CSS rule before the class list is assembled; the rule is keyed by
            // row and column, not by these classes.
            AddCellStyle(cellData, row, col, rowNode, colNode, cellAddress);
            var closestNonSpacerNotUnderSummaryRow = rowNode.GetClosestNonSpacerNotUnderSummary();
            var closestNonSpacerNotUnderSummaryColumn = colNode.GetClosestNonSpacerNotUnderSummary();
            var classList = new List<string> { PivotTableCssHelper.RowToClass(row), PivotTableCssHelper.ColumnToClass(col) };
            if (isLastRow)
            {
                classList.Add("lr");
            }

            if (isLastColumn)
            {
                classList.Add("lc");
            }

            if (annotation.IsNotEmpty() && !rowOrColumnIsBlank)
            {
                classList.Add("note");
            }

            // "par" marks cells whose row or column resolves to an aggregate node.
            if (closestNonSpacerNotUnderSummaryRow.IsAggregate() || closestNonSpacerNotUnderSummaryColumn.IsAggregate())
            {
                classList.Add("par");
            }

            classList.Add(PivotTableCssHelper.SummaryCellClass(closestNonSpacerNotUnderSummaryRow.NodeValue.SummaryType, closestNonSpacerNotUnderSummaryRow.NodeValue.ExpandableState));
            classList.Add(PivotTableCssHelper.SummaryCellClass(closestNonSpacerNotUnderSummaryColumn.NodeValue.SummaryType, closestNonSpacerNotUnderSummaryColumn.NodeValue.ExpandableState));
            // "neg" needs the switch, a number format with red negatives, and a negative value;
            // the null-conditionals cover blank cells, where cellData stays null.
            if (CoreSwitch.RedNegativeNumberFormatting.Enabled)
            {
                var content = cellData?.Content;
                var numberFormat = content?.Format;
                if ((numberFormat != null) && numberFormat.HasRedNegatives && content.Value.IsNegative)
                {
                    classList.Add("neg");
                }
            }

            cell.Attributes.Add("class", classList.NotNullOrEmpty().Join(" "));
            return cell;
        }

        /// <summary>
        /// A cell is HTML when any QueryMember in its address comes from a query part the detector
        /// accepts.
        /// </summary>
        private bool IsHtmlCell(CellAddress cellAddress)
        {
            return cellAddress.Members.OfType<QueryMember>().Any(IsHtmlCell);
        }

        private bool IsHtmlCell(QueryMember queryMember)
        {
            // Detection results are cached by source query part id, so each part is checked once
            // per instance.
            return _isHtml.GetOrCreateNew(queryMember.SourceQueryPartId, id => _htmlQueryPartDetector.IsHtmlQueryPart(ResourceInstance.Query.FindQueryPart(id), ResourceInstance.Query));
        }

        private readonly Dictionary<Guid, bool> _isHtml = new Dictionary<Guid, bool>();
        /// <summary>
        /// 0 means not yet computed; see RowHeaderColumnCount.
        /// </summary>
        private int _rowHeaderColumnCount;
        /// <summary>
        /// Pixels of padding per indent level; AddMemberLevelStyles also uses it as the default
        /// colour contrast step.
        /// </summary>
        private const int RowHeaderIndentWidth = 10;
        /// <summary>
        /// Cached pixel value of the header margin; null until HeaderMargin is first read.
        /// </summary>
        private int? _headerMargin;

        /// <summary>
        /// Walks the path from the tree down to rowNode. Each non-virtual node not yet rendered
        /// gets a header whose row span covers its visible leaves, so a parent appears only on the
        /// first row it spans.
        /// </summary>
        private void AddRowHeaders(NTreeNode<PartialTupleTreeNodeInfo> rowNode, HtmlTableRow tableRow, int row, NTreeNode<PartialTupleTreeNodeInfo> lastRow)
        {
            var level = 1;
            var rowHeaderColumn = 0;
            var list = new List<HtmlTableCell>();
            foreach (var node in NTree<PartialTupleTreeNodeInfo>.GetEnumeratorForPathToNode(rowNode))
            {
                if (!node.NodeValue.IsVirtual)
                {
                    if ((node.NodeValue.HasBeenRendered == false) && !node.IsNonMeasureUnderSummary())
                    {
                        var headerCell = BuildRowHeader(node, level, row, rowHeaderColumn, lastRow.Ancestry().Contains(node));
                        list.Add(headerCell);
                        node.NodeValue.HasBeenRendered = true;
                    }

                    // Virtual nodes take no header column, but level below still counts them.
                    rowHeaderColumn++;
                }

                level++;
            }

            // Numbered rows keep only the deepest header built for this row.
            var cellsToAdd = NumberedRows ? list.TakeLast(1) : list;
            cellsToAdd.ForEach(cell => tableRow.Cells.Add(cell));

            // The row selector follows the headers and is skipped when only row headers are drawn.
            if (RenderSelectors && (RowHeadersOnly == false))
            {
                var rowHeaderSelector = BuildRowSelector(row, lastRow.Ancestry().Contains(rowNode));
                tableRow.Cells.Add(rowHeaderSelector);
            }
        }

        /// <summary>
        /// Column span of a row header: 1 when numbered or for ordinary nodes; a summary spans the
        /// non-virtual nodes from NodesToMeasure; a blank node fills the remaining columns, for
        /// example 3 columns with a blank at column 1 gives 2.
        /// </summary>
        private int GetRowHeaderColumnSpan(NTreeNode<PartialTupleTreeNodeInfo> node, int rowHeaderColumn)
        {
            if (NumberedRows)
            {
                return 1;
            }

            if (node.NodeValue.IsSummary)
            {
                return node.NodesToMeasure().Count(n => (n.NodeValue != null) && !n.NodeValue.IsVirtual);
            }

            if (node.NodeValue.IsBlank)
            {
                return RowHeaderColumnCount - rowHeaderColumn;
            }

            return 1;
        }

        private HtmlTableCell BuildRowHeader(NTreeNode<PartialTupleTreeNodeInfo> node, int level, int row, int rowHeaderColumn, bool isLastRow)
        {
            var headerCell = new HtmlTableCell();
            headerCell.Attributes["data-hash"] = GetClientSideAddressHash(node);
            // The row span is the number of visible leaves beneath the node in this window.
            var countOfVisibleLeaves = GetCountOfVisibleLeaves(node);
            var colSpan = GetRowHeaderColumnSpan(node, rowHeaderColumn);
            headerCell.RowSpan = countOfVisibleLeaves;
            headerCell.ColSpan = colSpan;
            // With numbered rows, non-summary headers show no caption and use member level 0.
            var rowNumber = NumberedRows && !node.NodeValue.IsSummary;
            if (rowNumber)
            {
                headerCell.InnerHtml = string.Empty;
            }
            else
            {
                headerCell.InnerHtml = CreateRenderedNodeCaption(node, true);
            }

            if (RenderExpandCollapse)
            {
                headerCell.Controls.AddAt(0, BuildExpandCollapseButton(node.NodeValue.ExpandableState));
            }

            AddSortingButtons(node, headerCell, true);
            // Indents are the count of ascendant parents plus any Indents header style, parsed
            // with the invariant culture and defaulting to "0"; two parents and a style of "1"
            // give 3.
            var indents = node.GetCountOfAscendantParents();
            var cubeTuple = new NodeAddress(node.NodeValue.Address.Tuple, true);
            if (ResourceInstance.PivotTableAppearance.HeaderStyles.ContainsKey(cubeTuple))
            {
                indents += int.Parse(ResourceInstance.PivotTableAppearance.HeaderStyles[cubeTuple][StyleProperty.Indents] ?? "0", CultureInfo.InvariantCulture);
            }

            // Tracked so BuildStyleTag emits a padding rule for every indent level used.
            maxRowIndent = Math.Max(maxRowIndent, indents);

            var lNum = rowNumber ? 0 : GetNodeLNum(node);

            AddRowHeaderStyle(node, level, lNum, indents, row, rowHeaderColumn, isLastRow);

            var classList = new List<string> { PivotTableCssHelper.HeaderClass, PivotTableCssHelper.RowHeaderClass, PivotTableCssHelper.HeaderLevelsToClass(level, colSpan), PivotTableCssHelper.RowsToHeaderClasses(row, countOfVisibleLeaves) };
            if (RenderExpandCollapse)
            {
                classList.Add(PivotTableCssHelper.ExpandableStateToClass(node.NodeValue.ExpandableState));
                if (node.NodeValue.IsExpandedOrCollapsed)
                {
                    classList.Add("isexp");
                }

                if (node.NodeValue.ExpansionSuppressed)
                {
                    classList.Add("he");
                }
            }

            classList.Add(GetSortedClass(node));
            if (node.GetClosestNonSpacer().IsAggregate())
            {
                classList.Add("rhp");
            }

            classList.Add(PivotTableCssHelper.HeaderSummaryClass(node.NodeValue.SummaryType, node.NodeValue.ExpandableState));
            classList.Add(PivotTableCssHelper.RowHeaderIndentsToClass(indents));
            classList.Add(PivotTableCssHelper.MemberLevelToClass(lNum));
            classList.Add(PivotTableCssHelper.RowHeaderColumnToClass(rowHeaderColumn));
            // An aggregate node is grouped by its parent's address, so it joins its parent's
            // sibling group rather than its own.
            classList.Add(PivotTableCssHelper.SiblingGroupIdToClass(GetSiblingGroupId(node.IsAggregate() ? node.Parent : node)));
            classList.Add(node.IsRowOrColumn() ? "lh" : "nlh");
            if (IsHidden(node, AxisIndex.YAxis))
            {
                classList.Add("hid");
            }

            if (node.IsBlank())
            {
                classList.Add("blank");
            }

            classList.Add("ui-draggable");
            if (isLastRow)
            {
                classList.Add("lr");
            }

            if (RenderAdjustmentIndicators && node.HasMember() && ResourceInstance.Query.SignFlips.Contains(node.NodeValue.Member))
            {
                classList.Add("flp");
            }

            headerCell.Attributes.Add("class", classList.NotNullOrEmpty().Join(" "));
            return headerCell;
        }

        /// <summary>
        /// Summaries take the LNum of the first parent, in Parents() order, that has a member, or 0
        /// when none has one; other nodes read their member's LNum directly.
        /// </summary>
        private static int GetNodeLNum(NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            if (node.NodeValue.IsSummary)
            {
                return node.Parents().Where(n => n.HasMember()).Select(n => n.NodeValue.Member.LNum).FirstOrDefault();
            }

            return node.NodeValue.Member.LNum;
        }

        private static HtmlTableCell BuildRowSelector(int row, bool isLastRow)
        {
            // The cell holds an empty literal; its position classes identify the row.
            var rowSelector = new HtmlTableCell { Controls = { new LiteralControl(string.Empty) } };
            var classList = new List<string> { PivotTableCssHelper.RowSelectorCellClass, PivotTableCssHelper.RowToSelectorClass(row) };
            if (isLastRow)
            {
                classList.Add("lr");
            }

            rowSelector.Attributes.Add("class", classList.Join(" "));

            return rowSelector;
        }

        private static HtmlControl BuildExpandCollapseButton(ExpandableState expandableState)
        {
            return new HtmlAnchor { Attributes = { ["class"] = PivotTableCssHelper.ExpandableStateToClass(expandableState) } };
        }

        /// <summary>
        /// Sort anchors are added only when sorting is enabled and the node is sortable, and never
        /// to row headers when rows are numbered.
        /// </summary>
        private void AddSortingButtons(NTreeNode<PartialTupleTreeNodeInfo> node, HtmlTableCell headerCell, bool rowHeader)
        {
            if (RenderSortingIcons && node.NodeValue.IsSortable)
            {
                if (!rowHeader || !NumberedRows)
                {
                    headerCell.Controls.Add(BuildSortAscendingButton());
                    headerCell.Controls.Add(BuildSortDescendingButton());
                }
            }
        }

        private static HtmlAnchor BuildSortAscendingButton()
        {
            return new HtmlAnchor { InnerText = "▲", Attributes = { ["class"] = "asc" } };
        }

        private static HtmlAnchor BuildSortDescendingButton()
        {
            return new HtmlAnchor { InnerText = "▼", Attributes = { ["class"] = "desc" } };
        }

        /// <summary>
        /// "asc" when the stored flag is true, "desc" when false, and an empty string when the
        /// header is not sorted.
        /// </summary>
        private string GetSortedClass(NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            if (ResourceInstance.SortHeaders.ContainsKey(node.NodeValue.Address.Tuple) == false)
            {
                return string.Empty;
            }

            return ResourceInstance.SortHeaders[node.NodeValue.Address.Tuple] ? "asc" : "desc";
        }

        /// <summary>
        /// Captions wrapped entirely in html tags (case-insensitive, with outer whitespace allowed)
        /// are emitted as raw inner markup. Without Singleline, "." does not match newlines, so
        /// multi-line captions are escaped instead.
        /// </summary>
        private static readonly Regex HtmlCaptionRegex = new Regex(@"^\s*<html>(.*)</html>\s*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Builds an ordered list with one item per annotation, in the same order as the
        /// superscripts; the guard repeats the check made by Render.
        /// </summary>
        private void BuildFootnotes()
        {
            if (AnnotationsAsFootnotes == false)
            {
                return;
            }

            Footnotes = new HtmlGenericControl("ol");
            Footnotes.Attributes["class"] = "footnotes";
            foreach (var annotatedCell in GetOrderedAnnotations().Keys)
            {
                Footnotes.Controls.Add(new HtmlGenericControl("li") { InnerHtml = AnnotationAsHtml(annotatedCell.Annotation) });
            }
        }

        private static string AnnotationAsHtml(string annotation)
        {
            return annotation.ToHtml();
        }

        /// <summary>
        /// Turns a node caption into cell HTML. An empty or single-space caption becomes a
        /// zero-width space. A link attribute URL makes it a new-tab anchor, an html-wrapped
        /// caption is emitted raw, and anything else is escaped; leading spaces become non-breaking
        /// spaces so HTML keeps the indentation.
        /// </summary>
        private string CreateRenderedNodeCaption(NTreeNode<PartialTupleTreeNodeInfo> node, bool renderLink)
        {
            var originalCaption = node.NodeValue.Caption;
            if (string.IsNullOrEmpty(originalCaption) || originalCaption == " ")
            {
                return "&ZeroWidthSpace;";
            }

            string caption;
            // Links need the caller's renderLink (hierarchy headers pass false) and must not be
            // disabled by the appearance or the options.
            if (renderLink && !ResourceInstance.PivotTableAppearance.DisableLinkAttributes && !options.HasFlag(PivotTableOptions.DisableLinkAttributes))
            {
                var href = GetLinkAttributeUrl(node);
                if (href != null && href.IsNotEmpty())
                {
                    caption = @"<a class=""link-attr"" href=""" + href.EscapeForHtml() + @""" target=""_blank"">" + originalCaption.EscapeForHtmlInnerText() + "</a>";
                    return caption.ReplaceLeadingSpaces("&nbsp;");
                }
            }

            var htmlMatch = HtmlCaptionRegex.Match(originalCaption);
            caption = htmlMatch.Success ? htmlMatch.Groups[1].Value : originalCaption.EscapeForHtml();

            return caption.ReplaceLeadingSpaces("&nbsp;");
        }

        /// <summary>
        /// Returns null as soon as any step is missing: no member, no hierarchy, no connection, no
        /// cube definition or no link annotation. Otherwise the annotation's segments are resolved
        /// and concatenated.
        /// </summary>
        private string GetLinkAttributeUrl(NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            if (!node.NodeValue.HasMember)
            {
                return null;
            }

            var member = node.NodeValue.Member;
            var hierarchy = member.Hierarchy;
            if (string.IsNullOrEmpty(hierarchy))
            {
                return null;
            }

            var connectionInfo = ResourceInstance.Connection;
            if (connectionInfo == null)
            {
                return null;
            }

            var cubeDefinition = CubeDefinitionFactory.GetCubeDef(connectionInfo);
            if (cubeDefinition == null)
            {
                return null;
            }

            var annotation = cubeDefinition.GetLinkAttributeAnnotation(hierarchy);
            if (annotation == null)
            {
                return null;
            }

            return annotation.Segments.Join(string.Empty, s => ResolveLinkSegment(s, member));
        }

        private static string ResolveLinkSegment(LinkSegment segment, IPelvazoMember member)
        {
            // Literal segments are used as is; property segments take the member property,
            // URL-escaped, and throw MissingLinkMemberPropertyException when it is absent; the
            // last case uses the first trimmed key of the unique name, or an empty string.
            return segment.Match(
                literal => literal,
                column => Uri.EscapeDataString(member.Properties.Get(column) ?? throw new MissingLinkMemberPropertyException(column, member.Hierarchy)),
                () => Uri.EscapeDataString(UniqueNameHelper.TrimmedSplitMemberKeys(member.UniqueName).FirstOrDefault() ?? string.Empty));
        }

        /// <summary>
        /// Row headers are coloured from the header formatting column and column headers from the
        /// header formatting row; each axis is processed only when its formatting tuple exists.
        /// </summary>
        private void CalculateConditionalHeaderFormatting()
        {
            if (CellSet.HeaderFormattingColumn != null)
            {
                CellSet.RowTree.Root.Children.ForEach(h => CalculateConditionalHeaderFormatting(h, AxisIndex.YAxis));
            }

            if (CellSet.HeaderFormattingRow != null)
            {
                CellSet.ColumnTree.Root.Children.ForEach(h => CalculateConditionalHeaderFormatting(h, AxisIndex.XAxis));
            }
        }

        /// <summary>
        /// Works bottom-up. A visible leaf clears its style and takes fore and back colours from
        /// the formatting cell at its tuple. A parent keeps a property only when all its children
        /// share the same value: children red and red give red, red and blue give none. Subtrees
        /// without visible leaves are skipped.
        /// </summary>
        private void CalculateConditionalHeaderFormatting(NTreeNode<PartialTupleTreeNodeInfo> headerNode, AxisIndex axis)
        {
            if (GetCountOfVisibleLeaves(headerNode) == 0)
            {
                return;
            }

            if (headerNode.IsLeafNode)
            {
                var formattingTuple = axis == AxisIndex.XAxis ? CellSet.HeaderFormattingRow : CellSet.HeaderFormattingColumn;
                var cell = CellSet.Cell(formattingTuple, headerNode.NodeValue.Address.Tuple);
                if (cell == null)
                {
                    throw new InvalidOperationException("Couldn't find formatting cell for conditional header formatting");
                }

                headerNode.NodeValue.Style.Clear();
                if (cell.GetProperty("ForeColor").IsNotEmpty())
                {
                    headerNode.NodeValue.Style[StyleProperty.ForeColor] = cell.GetProperty("ForeColor").GetHtmlColorFromCubeColor();
                }

                if (cell.GetProperty("BackColor").IsNotEmpty())
                {
                    headerNode.NodeValue.Style[StyleProperty.BackgroundColor] = cell.GetProperty("BackColor").GetHtmlColorFromCubeColor();
                }

                return;
            }

            // Children are processed first because the parent's style is derived from theirs.
            headerNode.Children.ForEach(h => CalculateConditionalHeaderFormatting(h, axis));
            if (headerNode.NodeValue != null)
            {
                headerNode.NodeValue.Style.Clear();
                foreach (var styleProperty in Enum.GetValues(typeof(StyleProperty)).Cast<StyleProperty>())
                {
                    string value = null;
                    var isFirstChild = true;
                    foreach (var child in headerNode.Children)
                    {
                        if (!isFirstChild && (child.NodeValue.Style[styleProperty] != value))
                        {
                            value = null;
                            break;
                        }

                        isFirstChild = false;
                        value = child.NodeValue.Style[styleProperty];
                    }

                    if (value != null)
                    {
                        headerNode.NodeValue.Style[styleProperty] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the master cell height, when configured, to the header row at the given level.
        /// </summary>
        private void AddColumnHeaderRowStyle(int level)
        {
            if (ResourceInstance.PivotTableAppearance.MasterCellHeight.IsNotEmpty())
            {
                _styleGenerator.AddStyle(PivotTableCssHelper.ColumnHeaderRowSelector(level), StyleProperty.Height, ResourceInstance.PivotTableAppearance.MasterCellHeight);
            }
        }

        /// <summary>
        /// Rules are added in this order: inline resource width, conditional formatting style, the
        /// typed header style for the node's address, then the row/column style.
        /// </summary>
        private void AddColumnHeaderStyle(NTreeNode<PartialTupleTreeNodeInfo> node, int level, int lNum, int col, bool isLastColumn)
        {
            var selector = PivotTableCssHelper.ColumnHeaderSelector(level, col, isLastColumn);
            // Width goes to every column header when rows hold inline resources, or to a leaf
            // header that is itself such a part.
            if (RowsContainResourcePart || (node.IsLeafNode && node.FindResourcePart(ResourceInstance.Query).IfIs<ResourcePart>(rp => rp.DisplayType == InlineResourceDisplay.Default)))
            {
                _styleGenerator.AddStyle(selector, StyleProperty.Width, DefaultInlineResourceWidth);
            }

            if ((node.NodeValue.Style != null) && node.NodeValue.Style.Keys.Any())
            {
                _styleGenerator.AddStyle(selector, node.NodeValue.Style);
            }

            var typedHeaderStyle = ResourceInstance.PivotTableAppearance.HeaderStyles[node.NodeValue.Address];
            if (typedHeaderStyle != null)
            {
                _styleGenerator.AddStyle(selector, typedHeaderStyle);
            }

            if (node.IsRowOrColumn())
            {
                var cubeTuple = new CellAddress(node.NodeValue.Address.Tuple);
                AddRowColumnStyle(col, cubeTuple, PivotTableCssHelper.ColumnSelector);
            }
        }

        /// <summary>
        /// Rules are added in this order: width matched to the section header, inline resource
        /// height, conditional formatting style, typed header style, then row/column style.
        /// </summary>
        private void AddRowHeaderStyle(NTreeNode<PartialTupleTreeNodeInfo> node, int level, int lNum, int indents, int row, int rowHeaderColumn, bool isLastRow)
        {
            var cubeTuple = new NodeAddress(node.NodeValue.Address.Tuple, true);

            var selector = PivotTableCssHelper.RowHeaderSelector(level, row, isLastRow);
            var sectionHeader = SectionHeaderForNode(node);
            if (sectionHeader != null)
            {
                var sectionHeaderStyle = GetHierarchyHeaderStyles(sectionHeader);
                if (sectionHeaderStyle != null && sectionHeaderStyle.ContainsKey(StyleProperty.Width))
                {
                    // Only done when the matching hierarchy header has a width; the indent amount
                    // is passed so the row header lines up with it.
                    _styleBuilder.AdjustRowHeaderWidthToMatchSectionHeader(cubeTuple, selector, GetIndentAmount(indents), sectionHeaderStyle);
                }
            }

            // Height goes to every row header when columns hold inline resources, or to a leaf
            // that is itself such a part.
            if (ColumnsContainResourcePart || (node.IsLeafNode && node.FindResourcePart(ResourceInstance.Query).IfIs<ResourcePart>(rp => rp.DisplayType == InlineResourceDisplay.Default)))
            {
                _styleGenerator.AddStyle(selector, StyleProperty.Height, DefaultInlineResourceHeight);
            }

            if ((node.NodeValue.Style != null) && node.NodeValue.Style.Keys.Any())
            {
                _styleGenerator.AddStyle(selector, node.NodeValue.Style);
            }

            var typedHeaderStyle = ResourceInstance.PivotTableAppearance.HeaderStyles[cubeTuple];
            if (typedHeaderStyle != null)
            {
                _styleGenerator.AddStyle(selector, typedHeaderStyle);
            }

            if (node.IsRowOrColumn())
            {
                var cubeTuple1 = new CellAddress(cubeTuple.Tuple);
                AddRowColumnStyle(row, cubeTuple1, PivotTableCssHelper.RowSelector);
            }
        }

        /// <summary>
        /// Finds the row hierarchy header whose hierarchy matches the node's, or a sibling's when
        /// the node has none; null when nothing matches.
        /// </summary>
        private NTreeNode<PartialTupleTreeNodeInfo> SectionHeaderForNode(NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            var nodeWithHierarchy = ClosestNodeWithHierarchy(node);
            if (nodeWithHierarchy == null)
            {
                return null;
            }

            return CellSet.RowHierarchies.FirstOrDefault(section => section.NodeValue.Member.Hierarchy == nodeWithHierarchy.NodeValue.Member.Hierarchy);
        }

        /// <summary>
        /// Returns the node when its member has a hierarchy, else the first sibling whose member
        /// has one, or null.
        /// </summary>
        private static NTreeNode<PartialTupleTreeNodeInfo> ClosestNodeWithHierarchy(NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            if (node.NodeValue.Member.Hierarchy == null)
            {
                return node.Siblings.FirstOrDefault(f => f.NodeValue.Member.Hierarchy != null);
            }

            return node;
        }

        private void AddHierarchyHeaderStyle(NTreeNode<PartialTupleTreeNodeInfo> hierarchyHeaderNode, int sectionIndex)
        {
            var selector = PivotTableCssHelper.HierarchyHeaderSelector(sectionIndex);
            var typedHeaderStyle = GetHierarchyHeaderStyles(hierarchyHeaderNode);
            if (typedHeaderStyle != null)
            {
                _styleGenerator.AddStyle(selector, typedHeaderStyle);
            }
        }

        /// <summary>
        /// Hierarchy header styles are keyed by PelvazoHierarchy.Key of the member's hierarchy.
        /// </summary>
        private SerializableDictionary<StyleProperty, string> GetHierarchyHeaderStyles(NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            return ResourceInstance.PivotTableAppearance.HierarchyHeaderStyles.Get(PelvazoHierarchy.Key(node.NodeValue.Member.Hierarchy));
        }

        /// <summary>
        /// Adds the appearance's row or column style, when one exists, under the selector built for
        /// that position.
        /// </summary>
        private void AddRowColumnStyle(int position, CellAddress rowColumnAddress, Func<int, string> buildSelector)
        {
            var typedHeaderStyle = ResourceInstance.PivotTableAppearance.RowAndColumnStyles[rowColumnAddress];
            if (typedHeaderStyle != null)
            {
                _styleGenerator.AddStyle(buildSelector(position), typedHeaderStyle);
            }
        }

        /// <summary>
        /// Colours from the cell's ForeColor and BackColor properties come first; typed cell styles
        /// then overwrite matching keys, with non-empty values evaluated by the theme manager. A
        /// rule is added only when at least one property is set.
        /// </summary>
        private void AddCellStyle(IFormattedCell cell, int row, int col, NTreeNode<PartialTupleTreeNodeInfo> rowNode, NTreeNode<PartialTupleTreeNodeInfo> colNode, CellAddress cellAddress)
        {
            var selector = PivotTableCssHelper.CellSelector(row, col);
            var cellStyle = new SerializableDictionary<StyleProperty, string>();
            if (cell != null)
            {
                var foreColor = cell.GetProperty("ForeColor");
                if (foreColor.IsNotEmpty())
                {
                    cellStyle[StyleProperty.ForeColor] = foreColor.GetHtmlColorFromCubeColor();
                }

                var backColor = cell.GetProperty("BackColor");
                if (backColor.IsNotEmpty())
                {
                    cellStyle[StyleProperty.BackgroundColor] = backColor.GetHtmlColorFromCubeColor();
                }
            }

            var typedCellStyle = ResourceInstance.PivotTableAppearance.CellStyles.Get(cellAddress);
            if (typedCellStyle != null)
            {
                typedCellStyle
                    .Where(kv => kv.Value.IsNotEmpty())
                    .ForEach(kv => cellStyle[kv.Key] = _themeManager.EvaluateComponentValue(kv.Value));
            }

            if (cellStyle.Keys.Count > 0)
            {
                _styleGenerator.AddStyle(selector, cellStyle);
            }
        }

        private void AddMemberLevelStyles()
        {
            // Highest member level among visible nodes with members on both axes; it sets how many
            // gradient levels are written.
            var lNum = CellSet.ColumnTree.PreOrder
                .Skip(1)
                .Where(n => GetCountOfVisibleLeaves(n) > 0)
                .Concat(CellSet.RowTree.PreOrder.Skip(1).Where(n => GetCountOfVisibleLeaves(n) > 0))
                .Where(n => n.HasMember())
                .Max(n => n.NodeValue.Member.LNum);

            if (IsMemberLevelGradientEnabled)
            {
                var levelOneRowHeaderColor = ColorFactory.FromHexOrName(RowHeaderBackgroundColor);
                var levelOneColumnHeaderColor = ColorFactory.FromHexOrName(ColumnHeaderBackgroundColor);

                // The step is 10 for up to 8 levels; above that it is 80 / lNum with integer
                // division. lNum 10 gives a step of 8, so level 10 contrasts by 80; lNum 9 gives
                // 8, so the deepest level contrasts by 72.
                var colorContrastStep = lNum > 8 ? 80 / lNum : RowHeaderIndentWidth;
                for (var level = 1; level <= lNum; level++)
                {
                    AddMemberLevelStyles(PivotTableCssHelper.RowHeaderClass, levelOneRowHeaderColor, colorContrastStep, level);
                    AddMemberLevelStyles(PivotTableCssHelper.ColumnHeaderClass, levelOneColumnHeaderColor, colorContrastStep, level);
                }
            }
        }

        /// <summary>
        /// Each level's background is the level-one colour contrasted by step × level and written
        /// as an HTML colour.
        /// </summary>
        private void AddMemberLevelStyles(string headerClass, Color levelOneColor, int contrastStep, int level)
        {
            var cellStyle = new SerializableDictionary<StyleProperty, string>();
            var htmlColor = ColorTranslator.ToHtml(levelOneColor.Contrast(contrastStep * level));
            cellStyle.Add(StyleProperty.BackgroundColor, htmlColor);
            _styleGenerator.AddStyle(PivotTableCssHelper.MemberLevelSelector(headerClass, level), cellStyle);
        }

        /// <summary>
        /// Falls back to the header base colour, then the table base colour, when the axis-specific
        /// theme value is empty.
        /// </summary>
        private string RowHeaderBackgroundColor
        {
            get { return _themeManager[GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable.Header.Row.BackgroundColor].NullIfEmpty() ?? HeaderBackgroundColor; }
        }

        private string ColumnHeaderBackgroundColor
        {
            get { return _themeManager[GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable.Header.Column.BackgroundColor].NullIfEmpty() ?? HeaderBackgroundColor; }
        }

        private string HeaderBackgroundColor
        {
            get
            {
                return _themeManager[GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable.Header.Base.BackgroundColor].NullIfEmpty()
                       ?? _themeManager[GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable.Base.BackgroundColor];
            }
        }

        /// <summary>
        /// Enabled only when the theme value parses as a boolean true; missing or unparseable
        /// values leave it off.
        /// </summary>
        private bool IsMemberLevelGradientEnabled
        {
            get
            {
                var value = _themeManager[GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable.Formatting.MemberLevelGradient];
                return bool.TryParse(value, out var enabled) && enabled;
            }
        }

        /// <summary>
        /// Adds indent rules for 0..maxRowIndent and a negative text indent for row headers when
        /// expand anchors are shown, then writes every collected rule into a style element with a
        /// constant id.
        /// </summary>
        private void BuildStyleTag()
        {
            for (var indents = 0; indents <= maxRowIndent; indents++)
            {
                _styleGenerator.AddStyle(PivotTableCssHelper.RowHeaderIndentsSelector(indents), BuildIndentStyle(indents));
            }

            if (RenderExpandCollapse)
            {
                _styleGenerator.AddStyle("td." + PivotTableCssHelper.RowHeaderClass, StyleProperty.TextIndent, "-12px");
            }

            Style = new HtmlGenericControl("style");
            Style.Attributes["type"] = "text/css";
            Style.Attributes["id"] = "E3059D99-E05F-453E-93B9-46D762D7DE39";
            Style.InnerHtml = _styleGenerator.ToString();
        }

        /// <summary>
        /// Theme header margin, else base padding, else "0px", parsed as a Unit with the invariant
        /// culture. Only the number is kept and truncated, so "4.5px" gives 4; the result is
        /// cached.
        /// </summary>
        private int HeaderMargin
        {
            get
            {
                if (_headerMargin == null)
                {
                    var themeValue = _themeManager[GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable.Header.Base.Margin].NullIfEmpty() ?? _themeManager[GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable.Base.Padding].NullIfEmpty() ?? "0px";
                    var unit = new System.Web.UI.WebControls.Unit(themeValue, CultureInfo.InvariantCulture);
                    _headerMargin = (int)unit.Value;
                }

                return _headerMargin.Value;
            }
        }

        /// <summary>
        /// The rule is marked !important.
        /// </summary>
        private SerializableDictionary<StyleProperty, string> BuildIndentStyle(int indents)
        {
            var cellStyle = new SerializableDictionary<StyleProperty, string>();
            cellStyle.Add(StyleProperty.PaddingLeft, $"{GetIndentAmount(indents)}px !important");
            return cellStyle;
        }

        /// <summary>
        /// Negative counts give 0; otherwise margin + indents × 10 + 12, so a margin of 4 and 2
        /// indents give 36 pixels.
        /// </summary>
        private int GetIndentAmount(int indents)
        {
            if (indents < 0)
            {
                return 0;
            }

            return HeaderMargin + indents * RowHeaderIndentWidth + 12;
        }

        /// <summary>
        /// Ids are assigned on first request per parent address, so they depend on the order
        /// headers are rendered.
        /// </summary>
        private int GetSiblingGroupId(NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            var parentAddress = CellSetResource.GetParentAddress(node);
            if (!_siblingGroups.ContainsKey(parentAddress))
            {
                _siblingGroups[parentAddress] = newSiblingGroupId;
                newSiblingGroupId++;
            }

            return _siblingGroups[parentAddress];
        }

        /// <summary>
        /// Values of 0 or more were set by Render or cached earlier; an unset leaf is cached as 0.
        /// An unset interior node sums its children without caching, so the sum is recomputed on
        /// each call. Children counted 1, 1 and unset give 2.
        /// </summary>
        private static int GetCountOfVisibleLeaves(NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            if (node.NodeValue.VisibleLeavesBelowMe >= 0)
            {
                return node.NodeValue.VisibleLeavesBelowMe;
            }

            if (node.IsLeafNode)
            {
                node.NodeValue.VisibleLeavesBelowMe = 0;
                return 0;
            }

            return node.Children.Sum(child => GetCountOfVisibleLeaves(child));
        }

        /// <summary>
        /// Numbered rows give 1 without caching. Otherwise it counts the distinct hierarchies along
        /// the Parent chain from the first non-blank leaf, with a minimum of 1, and caches the
        /// result.
        /// </summary>
        private int RowHeaderColumnCount
        {
            get
            {
                if (_rowHeaderColumnCount < 1)
                {
                    if (NumberedRows)
                    {
                        return 1;
                    }

                    var firstLeaf = CellSet.RowTree.LeafNodesOnly.FirstOrDefault(n => !n.IsBlank());
                    if (firstLeaf == null)
                    {
                        _rowHeaderColumnCount = 1;
                    }
                    else
                    {
                        //the number of row header columns is the maximum number of hierarchies in an ascending path starting at the end of the row headers and working backwards
                        _rowHeaderColumnCount = Math.Max(1, firstLeaf.Iterate(n => n.Parent).Where(n => n.HasMember()).Select(n => n.NodeValue.Member.Hierarchy).Distinct().Count());
                    }
                }

                return _rowHeaderColumnCount;
            }
        }

        /// <summary>
        /// Hidden when the tuple is listed for the axis, or when a hidden member for the axis has
        /// the same unique name once the duplicate marker is stripped; the count check covers axes
        /// with no hidden-member list.
        /// </summary>
        private bool IsHidden(NTreeNode<PartialTupleTreeNodeInfo> node, AxisIndex axis)
        {
            if (ResourceInstance.HiddenTuples[(int)axis].Contains(node.NodeValue.Address.Tuple))
            {
                return true;
            }

            if ((ResourceInstance.HiddenMembers.Count > (int)axis) && ResourceInstance.HiddenMembers[(int)axis].Any(m => m.UniqueName == AbstractPelvazoCellSetFactory.StripDuplicateMarker(node.NodeValue.Member.UniqueName)))
            {
                return true;
            }

            return false;
        }

        // a summary on one axis against a member property on the other axis is a member property summary
        private bool IsMemberPropertySummary(NTreeNode<PartialTupleTreeNodeInfo> rowNode, NTreeNode<PartialTupleTreeNodeInfo> colNode)
        {
            // Each axis looks at the node and all of its parents that carry a value.
            var rowsToLook = new[] { rowNode }.Concat(rowNode.Parents()).Where(n => n.NodeValue != null);
            var columnsToLook = new[] { colNode }.Concat(colNode.Parents()).Where(n => n.NodeValue != null);

            // Sources are the original query parts of those nodes, kept only when they are member
            // properties.
            var rowSources = rowsToLook.Select(FindOriginalQueryPart).NotNull().OfType<MemberProperty>();
            var columnSources = columnsToLook.Select(FindOriginalQueryPart).NotNull().OfType<MemberProperty>();

            return (rowsToLook.Any(n => n.NodeValue.IsSummary) && columnSources.Any())
                   || (columnsToLook.Any(n => n.NodeValue.IsSummary) && rowSources.Any());
        }

        /// <summary>
        /// Reads the source query part GUID from the member's unique name and searches the whole
        /// query for the part with that GUID; null when there is no member, no GUID, or no match.
        /// </summary>
        private IQueryPart FindOriginalQueryPart(NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            if (node.HasMember())
            {
                var trailingGuid = QueryPart.SourceQueryPartGuid(node.NodeValue.Member.UniqueName);
                if (trailingGuid != null)
                {
                    return ResourceInstance.Query.RecurseOnQuery(qp => qp.Guid.Equals(trailingGuid)).FirstOrDefault();
                }
            }

            return null;
        }
    }
}

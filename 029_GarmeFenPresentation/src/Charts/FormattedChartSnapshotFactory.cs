/*
 * Turns a cell-set snapshot plus chart appearance settings into one formatted chart snapshot for
 * the presentation layer. Create checks its four inputs and then resolves repeat nodes for the
 * major and minor trees, since the merged trees it gets back feed the tree factory. Cells, series
 * and point formatting, and client selections are flattened into dictionaries and lists keyed by
 * tuple hashes turned into strings. The theme, axis groups and colour components come from the
 * injected factories and the shared theme manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;

namespace GarmeFen.Presentation.Charts
{
    /// <summary>
    /// Autofac gives one instance per lifetime scope; the class keeps no per-call state, only the
    /// injected collaborators.
    /// </summary>
    [InstancePerLifetimeScope]
    public class FormattedChartSnapshotFactory : IFormattedChartSnapshotFactory
    {
        public FormattedChartSnapshotFactory(
            IFormattedChartTreeFactory treeFactory,
            IFormattedChartCellFactory cellFactory,
            IFormattedChartAxisGroupFactory axisGroupFactory,
            IFormattedChartThemeFactory themeFactory,
            IRepeatNodeFormatter repeatNodeFormatter,
            INodeFormattingFactory nodeFormattingFactory,
            IIntersectionFormattingFactory intersectionFormattingFactory,
            IThemeManager themeManager)
        {
            this.treeFactory = treeFactory;
            this.cellFactory = cellFactory;
            this.axisGroupFactory = axisGroupFactory;
            this.themeFactory = themeFactory;
            this.repeatNodeFormatter = repeatNodeFormatter;
            this.nodeFormattingFactory = nodeFormattingFactory;
            this.intersectionFormattingFactory = intersectionFormattingFactory;
            this.themeManager = themeManager;
        }
        /// <summary>
        /// Throws ArgumentNullException for any null argument before any formatting work is done.
        /// </summary>
        public IFormattedChartSnapshot Create(
            ICellSetSnapshot snapshot,
            ChartAppearanceSettings chartAppearance,
            ICellSetColorProvider cellSetColorProvider,
            IEnumerable<ChartShape> chartShapes)
        {
            if (snapshot == null)
            {
                throw new ArgumentNullException("snapshot");
            }

            if (chartAppearance == null)
            {
                throw new ArgumentNullException("chartAppearance");
            }

            if (cellSetColorProvider == null)
            {
                throw new ArgumentNullException("cellSetColorProvider");
            }

            if (chartShapes == null)
            {
                throw new ArgumentNullException("chartShapes");
            }

            // Each axis repeats on its own flag (X for the major tree, Y for the minor), so one
            // axis can be split into repeated charts while the other is not.
            var majorRepeatNodeResult = FormatRepeatNodes(chartAppearance.IsRepeatX, snapshot.MajorTree);
            var minorRepeatNodeResult = FormatRepeatNodes(chartAppearance.IsRepeatY, snapshot.MinorTree);

            // The merged trees from the repeat step, not the raw snapshot trees, become the
            // formatted trees, while hierarchy captions are still read from the raw snapshot
            // trees.
            return new FormattedChartSnapshot(
                themeFactory.Create(themeManager),
                chartAppearance,
                treeFactory.Create(majorRepeatNodeResult.MergedTree),
                treeFactory.Create(minorRepeatNodeResult.MergedTree),
                CreateFormattedCells(
                    cellSetColorProvider,
                    snapshot.Cells),
                axisGroupFactory.Create(chartAppearance.XAxes),
                axisGroupFactory.Create(chartAppearance.YAxes),
                majorRepeatNodeResult.RepeatNodes,
                minorRepeatNodeResult.RepeatNodes,
                DiscoverHierarchyCaptions(snapshot),
                ColorComponent(chartAppearance.Color),
                ColorComponent(chartAppearance.LabelColor),
                ColorComponent(chartAppearance.IncreaseColor),
                ColorComponent(chartAppearance.DecreaseColor),
                ColorComponent(chartAppearance.TotalColor),
                chartShapes,
                NodeFormatting(chartAppearance),
                IntersectionFormatting(chartAppearance),
                MajorAxis(snapshot, chartAppearance),
                ClientSelections(chartAppearance));
        }

        private IFormattedChartTreeFactory treeFactory;
        private IFormattedChartCellFactory cellFactory;
        private IFormattedChartAxisGroupFactory axisGroupFactory;
        private IFormattedChartThemeFactory themeFactory;
        private IRepeatNodeFormatter repeatNodeFormatter;
        private INodeFormattingFactory nodeFormattingFactory;
        private IIntersectionFormattingFactory intersectionFormattingFactory;
        private IThemeManager themeManager;

        /// <summary>
        /// When repetition is off, the result has exactly one repeat node, ChartNode.Empty, and the
        /// tree is passed through unchanged, so callers always get at least one repeat node.
        /// </summary>
        private RepeatNodeFormatterResult FormatRepeatNodes(bool isRepeated, ICellSetTree snapshotTree)
        {
            return !isRepeated
                ? new RepeatNodeFormatterResult(new[] { ChartNode.Empty }, snapshotTree)
                : repeatNodeFormatter.Create(snapshotTree);
        }

        /// <summary>
        /// Major and minor node hashes go into one flat list, major nodes first, and each selected
        /// cell becomes a pair of its two tuple hashes as strings.
        /// </summary>
        private static ClientSelections ClientSelections(
            ChartAppearanceSettings chartAppearance)
        {
            var selections = chartAppearance.SelectedData;

            return new ClientSelections()
            {
                NodeHashes = selections
                    .MajorNodes
                    .Concat(selections.MinorNodes)
                    .Select(n => n.TupleHash.ToString())
                    .ToList(),

                Cells = selections
                    .Cells
                    .Select(c => new NewClientCell(
                        c.NodeTuple1.TupleHash.ToString(),
                        c.NodeTuple2.TupleHash.ToString()))
                    .ToList()
            };
        }

        /// <summary>
        /// With cells present the snapshot's own major axis wins; an empty snapshot falls back to
        /// the SwapSeries setting, for example SwapSeries true gives AxisIndex.Y.
        /// </summary>
        private static AxisIndex MajorAxis(ICellSetSnapshot snapshot, ChartAppearanceSettings chartAppearance)
        {
            return snapshot.Cells.Any() ?
                (AxisIndex)snapshot.MajorAxis :
                chartAppearance.SwapSeries ? AxisIndex.Y : AxisIndex.X;
        }

        /// <summary>
        /// Keys are point tuple hashes as strings; ToDictionary throws ArgumentException if two
        /// points give the same string.
        /// </summary>
        private Dictionary<string, IntersectionFormatting> IntersectionFormatting(ChartAppearanceSettings chartAppearance)
        {
            return chartAppearance
                .Points
                .Points
                .ToDictionary(
                    kv => kv.Key.TupleHash.ToString(),
                    kv => intersectionFormattingFactory.Create(kv.Value));
        }

        /// <summary>
        /// Same keying as the point formatting, but over series entries, each value built by the
        /// node formatting factory.
        /// </summary>
        private Dictionary<string, NodeFormatting> NodeFormatting(ChartAppearanceSettings chartAppearance)
        {
            return chartAppearance
                .Series
                .Series
                .ToDictionary(
                    kv => kv.Key.TupleHash.ToString(),
                    kv => nodeFormattingFactory.Create(kv.Value));
        }

        /// <summary>
        /// A null colour setting stays null instead of reaching the theme manager.
        /// </summary>
        private ComponentValueInfo ColorComponent(string color)
        {
            if (color == null)
                return null;

            return themeManager.CreateComponent(color);
        }

        /// <summary>
        /// Walks the major tree then the minor tree in pre-order, drops nodes with no hierarchy or
        /// the measures hierarchy, and keeps the first node per hierarchy. The caption map is keyed
        /// by the hierarchy string's hash code.
        /// </summary>
        private static Dictionary<int, string> DiscoverHierarchyCaptions(ICellSetSnapshot snapshot)
        {
            return snapshot
                .MajorTree.PreOrderTree()
                .Concat(snapshot.MinorTree.PreOrderTree())
                .Where(node => node.Hierarchy != null && !IsMeasure(node))
                .DistinctBy(node => node.Hierarchy)
                .ToDictionary(
                    node => node.Hierarchy.GetHashCode(),
                    node => snapshot.GetHierarchyCaption(node.Hierarchy));
        }

        /// <summary>
        /// Only the exact string "[Measures]" counts as the measures hierarchy.
        /// </summary>
        private static bool IsMeasure(ICellSetNode node)
        {
            return node.Hierarchy == "[Measures]";
        }

        /// <summary>
        /// Keys each formatted cell by the cell's tuple hash; a repeated hash makes ToDictionary
        /// throw ArgumentException.
        /// </summary>
        private IDictionary<string, IFormattedChartCell> CreateFormattedCells(
            ICellSetColorProvider cellSetColorProvider,
            IEnumerable<IAddressedCell> cells)
        {
            return cells
                .ToDictionary(
                    cell => cell.TupleHash,
                    cell => cellFactory.Create(cellSetColorProvider, cell));
        }
    }
}

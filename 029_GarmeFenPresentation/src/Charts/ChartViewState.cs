/*
 * Adapts a cell-set view state for chart use: most properties forward straight to the wrapped
 * state, and snapshots are read from or refreshed in the wrapped state's full snapshot cache
 * through an evaluator that the wrapped state builds. Each snapshot read and update uses the
 * caller's evaluator factory when one is given, and otherwise the default factory passed to the
 * constructor.
 */
using System.Linq;
using GarmeFen.Presentation.Charts.Commands;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.Text;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Presentation.CellSets.Snapshots;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Presentation.Charts
{
    public class ChartViewState : IChartViewState, ICellSetAppearance
    {
        ICellSetViewState _decorated;
        private ICellSetEvaluatorFactory _defaultCellSetEvaluatorFactory;

        public ChartViewState(ICellSetViewState decorated, ICellSetEvaluatorFactory defaultCellSetEvaluatorFactory)
        {
            _decorated = decorated;
            _defaultCellSetEvaluatorFactory = defaultCellSetEvaluatorFactory;
        }

        public CellSetResource ResourceInstance => _decorated.ResourceInstance;
        public Theme ResourceTheme => _decorated.ResourceTheme;
        private ISnapshotCache SnapshotCache => _decorated.FullSnapshotCache;
        public IPivotTableAppearanceSettings PivotTableAppearance => ((ICellSetAppearance)_decorated).PivotTableAppearance;
        public ChartAppearanceSettings ChartAppearance => ((ICellSetAppearance)_decorated).ChartAppearance;
        public bool IsVisible => _decorated.IsChartVisible;
        public bool CanEdit => _decorated.CanEdit;
        public bool CanDistribute => _decorated.CanDistribute;
        public bool IsInPrintDesignMode => _decorated.IsInPrintDesignMode;
        /// <summary>
        /// Reads the legend placement component from the theme and converts it to the enum; if the
        /// theme has no such component, the legend goes to RightTop.
        /// </summary>
        public LegendPlacement LegendPlacement => ResourceTheme.GetComponent(ThemeComponents.Portal.Chart.LegendPlacement)?.ToEnum<LegendPlacement>() ?? LegendPlacement.RightTop;
        /// <summary>
        /// Each read builds a new evaluator and queries the cache again.
        /// </summary>
        public ICellSetSnapshot Snapshot => GetSnapshot();
        private ICellSetSnapshot GetSnapshot(ICellSetEvaluatorFactory cellSetEvaluatorFactory = null)
        {
            var evaluator = CreateEvaluator(cellSetEvaluatorFactory);
            var snapshot = _decorated.FullSnapshotCache.GetSnapshot(evaluator);
            // A missing snapshot is replaced by NullCellSetSnapshot.Instance, so this never
            // returns null and callers need no null check.
            return snapshot ?? NullCellSetSnapshot.Instance;
        }

        public void UpdateSnapshot(ICellSetEvaluatorFactory cellSetEvaluatorFactory = null)
        {
            SnapshotCache.UpdateSnapshot(CreateEvaluator(cellSetEvaluatorFactory));
        }

        /// <summary>
        /// The chart node's members, looked up by their hashes in the current snapshot; null for no
        /// node.
        /// </summary>
        public IPelvazoTuple GetTuple(ChartNodeSelection nodeSelection)
        {
            if (nodeSelection == null)
                return null;
            // The snapshot is read once into a local, so every hash resolves against the same
            // snapshot instead of calling the property, and building an evaluator, once per
            // member.
            var snapshot = Snapshot;
            return new PelvazoTuple(nodeSelection.MemberHashes.Select(h => snapshot.GetMember(NodeMemberHash.Parse(h))));
        }

        private GarmeFen.Resources.CellSets.ICellSetEvaluator CreateEvaluator(ICellSetEvaluatorFactory cellSetEvaluatorFactory)
        {
            // The default factory is used only when the argument is null.
            return _decorated.CreateEvaluator(cellSetEvaluatorFactory ?? _defaultCellSetEvaluatorFactory);
        }
    }
}

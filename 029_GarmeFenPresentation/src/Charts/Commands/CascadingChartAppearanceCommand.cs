/*
 * Changes one chart appearance value with cascading overrides, and can undo the change, for
 * commands that supply access to the value through abstract getters and setters at chart, series
 * (node) and point (cell) level. Execute works on the current selections when there are any and on
 * the whole chart otherwise. Either path first records the old values into the three fields, and
 * then writes new ones. At each finer level the value is reset to default so the coarser value
 * shows through. Revert writes every recorded value back, so it relies on Execute having run
 * first.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.Charts;
using Pelvazo.Collections;

namespace GarmeFen.Presentation.Charts.Commands
{
    /// <summary>
    /// T is the value type; its default (null for reference and nullable types) is what gets
    /// written to clear a node or cell override.
    /// </summary>
    public abstract class CascadingChartAppearanceCommand<T> : SelectionsCommand
    {
        protected abstract T NewValue { get; }
        protected abstract T NodeState(SeriesAppearance appearance);
        protected abstract T CellState(PointAppearance appearance);
        protected abstract T ChartState(ChartAppearanceSettings appearance);
        protected abstract void SetNodeState(SeriesAppearance appearance, T newValue);
        protected abstract void SetCellState(PointAppearance appearance, T newValue);
        protected abstract void SetChartState(ChartAppearanceSettings appearance, T newValue);

        private readonly ChartAppearanceSettings _appearanceSettings;
        /// <summary>
        /// Each entry pairs an appearance object with the value it had before Execute, so Revert
        /// can restore it without searching.
        /// </summary>
        private readonly List<System.Tuple<SeriesAppearance, T>> _previousNodeStates;
        private readonly List<System.Tuple<PointAppearance, T>> _previousCellStates;
        /// <summary>
        /// Captured on both paths even though only the chart path changes it, so Revert can always
        /// write it back.
        /// </summary>
        private T _previousChartState;

        protected CascadingChartAppearanceCommand(IChartViewState viewState)
            : base(viewState)
        {
            _appearanceSettings = viewState.ChartAppearance;
            _previousNodeStates = new List<System.Tuple<SeriesAppearance, T>>();
            _previousCellStates = new List<System.Tuple<PointAppearance, T>>();
        }

        public override void Execute()
        {
            if (ChartSelections.Any)
            {
                ApplySelectionFormatting();
            }
            else
            {
                ApplyChartFormatting();
            }
        }

        /// <summary>
        /// Capture must run before the writes, or Revert would restore the new values.
        /// </summary>
        protected void ApplySelectionFormatting()
        {
            CaptureSelectionsStates();
            SetOnSelections();
        }

        protected void ApplyChartFormatting()
        {
            CaptureChartStates();
            SetAtChartLevel();
        }

        private void CaptureSelectionsStates()
        {
            // Recorded here although SetOnSelections never changes the chart value; Revert writes
            // it back anyway.
            _previousChartState = ChartState(_appearanceSettings);

            _previousNodeStates.Init(SelectedNodeAppearances.Select(CaptureNodeState));
            // Cells under selected nodes are recorded too, because SetOnSelections resets them.
            _previousCellStates.Init(SelectedCellAppearances.Concat(ExistingCellAppearancesUnderSelectedNodes).Select(CaptureCellState));
        }

        /// <summary>
        /// The reset of cells under selected nodes runs last. A cell that is both selected and
        /// under a selected node therefore ends at default and inherits the node's new value.
        /// </summary>
        private void SetOnSelections()
        {
            SelectedCellAppearances.ForEach(a => SetCellState(a, NewValue));
            SelectedNodeAppearances.ForEach(a => SetNodeState(a, NewValue));
            ExistingCellAppearancesUnderSelectedNodes.ForEach(a => SetCellState(a, default));
        }

        private void CaptureChartStates()
        {
            _previousChartState = ChartState(_appearanceSettings);

            // Records every stored series and point value, since SetAtChartLevel resets them all.
            _previousNodeStates.Init(_appearanceSettings.Series.Series.Values.Select(CaptureNodeState));
            _previousCellStates.Init(_appearanceSettings.Points.Points.Values.Select(CaptureCellState));
        }

        /// <summary>
        /// After the chart value is set, node and cell values are set to default so the new chart
        /// value applies everywhere.
        /// </summary>
        private void SetAtChartLevel()
        {
            SetChartState(_appearanceSettings, NewValue);

            _appearanceSettings.Series.All.ForEach(a => SetNodeState(a, default));
            _appearanceSettings.Points.All.ForEach(a => SetCellState(a, default));
        }

        private System.Tuple<SeriesAppearance, T> CaptureNodeState(SeriesAppearance appearance)
        {
            return System.Tuple.Create(appearance, NodeState(appearance));
        }

        private System.Tuple<PointAppearance, T> CaptureCellState(PointAppearance appearance)
        {
            return System.Tuple.Create(appearance, CellState(appearance));
        }

        /// <summary>
        /// Restores chart, then nodes, then cells, using only what the last capture recorded.
        /// </summary>
        public override void Revert()
        {
            SetChartState(_appearanceSettings, _previousChartState);
            _previousNodeStates.ForEach(ns => SetNodeState(ns.Item1, ns.Item2));
            _previousCellStates.ForEach(cs => SetCellState(cs.Item1, cs.Item2));
        }
    }
}

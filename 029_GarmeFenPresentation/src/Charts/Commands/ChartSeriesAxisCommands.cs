/*
 * Moves the affected series onto the axis AxisId in either the X or the Y axis group. The axis is
 * created if the group lacks it, and any ids listed in RemovedAxisIds are then removed. The
 * abstract base does the snapshot, creation and removal, while the subclasses only choose the
 * group and the series property that holds the axis id. Revert rebuilds the group from the
 * snapshot list and restores each series' old id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.Charts;
using Pelvazo.Collections;

namespace GarmeFen.Presentation.Charts.Commands
{
    public abstract class ChangeSeriesAxisCommand : SeriesCommand
    {
        private Dictionary<SeriesAppearance, Guid> _previousSeriesAxisIds;
        private List<ChartAxis> _previousAxes;
        private readonly ChartAppearanceSettings _appearanceSettings;

        protected ChangeSeriesAxisCommand(IChartViewState viewState) : base(viewState)
        {
            _appearanceSettings = viewState.ChartAppearance;
            // Defaults to empty so that Execute removes nothing unless a caller supplies ids.
            RemovedAxisIds = Enumerable.Empty<Guid>();
        }

        public Guid AxisId { get; set; }

        public IEnumerable<Guid> RemovedAxisIds { get; set; }

        public override void Execute()
        {
            var axisGroup = AppearanceSettingsAxisGroup(_appearanceSettings);
            
            // The snapshot is taken before the axis is added and before any removal, so Revert
            // sees the group exactly as it was.
            StoreCurrentSettings(axisGroup);

            EnsureAxisExists(axisGroup);

            AffectedSeries.ForEach(UpdateSeries);
            RemovedAxisIds.ForEach(axisGroup.Remove);
        }

        private void StoreCurrentSettings(ChartAxisGroup axisGroup)
        {
            _previousAxes = axisGroup.AxisCollection.ToList();
            // Keyed by series, so ToDictionary throws if AffectedSeries yields the same series
            // twice.
            _previousSeriesAxisIds = AffectedSeries.ToDictionary(appearance => appearance, GetSeriesAxisId);
        }

        private void EnsureAxisExists(ChartAxisGroup axisGroup)
        {
            if (!axisGroup.AxisCollection.Contains(AxisId))
            {
                // An axis created here is placed on the opposite side.
                axisGroup.AxisCollection.Add(new ChartAxis(AxisId) { IsOpposite = true });
            }
        }

        public override void Revert()
        {
            var axisGroup = AppearanceSettingsAxisGroup(_appearanceSettings);
            // Clearing and re-adding the snapshot brings back removed axes and drops any axis that
            // EnsureAxisExists added.
            axisGroup.AxisCollection.Clear();
            axisGroup.AxisCollection.AddRange(_previousAxes);
            _previousSeriesAxisIds.ForEach(s => SetSeriesAxisId(s.Key, s.Value));
        }

        protected abstract void UpdateSeries(SeriesAppearance series);

        protected abstract Guid GetSeriesAxisId(SeriesAppearance series);

        protected abstract void SetSeriesAxisId(SeriesAppearance series, Guid axisId);

        protected abstract ChartAxisGroup AppearanceSettingsAxisGroup(ChartAppearanceSettings appearanceSettings);
    }

    /// <summary>
    /// Works on the X group and each series' XAxisId. The Y variant below mirrors it with YAxes and
    /// YAxisId.
    /// </summary>
    public class ChangeSeriesXAxisCommand : ChangeSeriesAxisCommand
    {
        public ChangeSeriesXAxisCommand(IChartViewState viewState) : base(viewState) { }

        protected override ChartAxisGroup AppearanceSettingsAxisGroup(ChartAppearanceSettings appearanceSettings) =>
            appearanceSettings.XAxes;

        protected override void UpdateSeries(SeriesAppearance series) => series.XAxisId = AxisId;

        protected override Guid GetSeriesAxisId(SeriesAppearance series) => series.XAxisId;

        protected override void SetSeriesAxisId(SeriesAppearance series, Guid axisId) => series.XAxisId = axisId;
    }

    public class ChangeSeriesYAxisCommand : ChangeSeriesAxisCommand
    {
        public ChangeSeriesYAxisCommand(IChartViewState viewState) : base(viewState) { }

        protected override ChartAxisGroup AppearanceSettingsAxisGroup(ChartAppearanceSettings appearanceSettings) =>
            appearanceSettings.YAxes;

        protected override void UpdateSeries(SeriesAppearance series) => series.YAxisId = AxisId;

        protected override Guid GetSeriesAxisId(SeriesAppearance series) => series.YAxisId;

        protected override void SetSeriesAxisId(SeriesAppearance series, Guid axisId) => series.YAxisId = axisId;
    }
}

/*
 * Switches a chart's type as an undoable command. Execute can first record and clear the minimum,
 * maximum and interval of every X and Y axis, then records the chart type and each series' own
 * type, sets the new chart type, clears the series types to null and runs the defaults command.
 * Revert writes the recorded axis ranges, chart type and series types back. The recorded values
 * live in instance fields, so Revert depends on Execute having run on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.Charts;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ChangeChartTypeCommand : ICommand
    {
        private readonly ChartAppearanceSettings _appearanceSettings;
        private readonly ChartsDefaultsCommand _defaultsCommand;

        private ChartType _previousChartType;
        /// <summary>
        /// Keyed by series object; a value of null means the series had no type of its own before
        /// Execute.
        /// </summary>
        private readonly Dictionary<SeriesAppearance, ChartType?> _previousSeriesChartTypes;
        private readonly List<AxisRange> _previousXAxisRanges;
        private readonly List<AxisRange> _previousYAxisRanges;

        public ChangeChartTypeCommand(ChartAppearanceSettings appearanceSettings, ChartsDefaultsCommand defaultsCommand)
        {
            _appearanceSettings = appearanceSettings;
            _defaultsCommand = defaultsCommand;
            _previousSeriesChartTypes = new Dictionary<SeriesAppearance, ChartType?>();
            _previousXAxisRanges = new List<AxisRange>();
            _previousYAxisRanges = new List<AxisRange>();
        }

        public ChartType ChartType { get; set; }
        public bool ShouldResetAxisRanges { get; set; }

        public void Execute()
        {
            // When this is false the axes are left untouched and the range lists stay empty, so
            // Revert restores no axis values.
            if (ShouldResetAxisRanges)
            {
                StoreOldAxisRangesAndClear();
            }

            // The old type must be read before the assignment below, or Revert would restore the
            // new type.
            _previousChartType = _appearanceSettings.ChartType;

            _appearanceSettings.ChartType = ChartType;

            foreach (SeriesAppearance seriesAppearance in _appearanceSettings.Series.All)
            {
                _previousSeriesChartTypes[seriesAppearance] = seriesAppearance.ChartType;
                seriesAppearance.ChartType = null;
            }

            ApplyDefaults();
        }

        private void StoreOldAxisRangesAndClear()
        {
            // Ranges are recorded before clearing, because clearing first would store only nulls.
            _previousXAxisRanges.AddRange(_appearanceSettings.XAxes.AxisCollection.Select(GetRange));
            _previousYAxisRanges.AddRange(_appearanceSettings.YAxes.AxisCollection.Select(GetRange));

            _appearanceSettings.XAxes.AxisCollection.ForEach(ClearAxisRange);
            _appearanceSettings.YAxes.AxisCollection.ForEach(ClearAxisRange);
        }

        private static AxisRange GetRange(ChartAxis axis)
        {
            // Copies the axis id and its three nullable values into an AxisRange.
            return new AxisRange(axis.Id, axis.Minimum, axis.Maximum, axis.Interval);
        }

        private void ClearAxisRange(ChartAxis axis)
        {
            axis.Minimum = null;
            axis.Maximum = null;
            axis.Interval = null;
        }

        private void ApplyDefaults()
        {
            _defaultsCommand.Execute();
        }

        public void Revert()
        {
            RestoreOldAxisRanges();

            _appearanceSettings.ChartType = _previousChartType;

            // Null values are written back too, so a series that had no type before Execute gets
            // none again.
            _previousSeriesChartTypes.ForEach(item => item.Key.ChartType = item.Value);
        }

        private void RestoreOldAxisRanges()
        {
            _previousXAxisRanges.ForEach(range => RestoreAxis(_appearanceSettings.XAxes, range));
            _previousYAxisRanges.ForEach(range => RestoreAxis(_appearanceSettings.YAxes, range));
        }

        /// <summary>
        /// The axis is looked up by its recorded Id in the group, so values are restored by
        /// identity rather than by position.
        /// </summary>
        private static void RestoreAxis(ChartAxisGroup axisGroup, AxisRange axisRange)
        {
            axisGroup[axisRange.AxisId].Minimum = axisRange.Minimum;
            axisGroup[axisRange.AxisId].Maximum = axisRange.Maximum;
            axisGroup[axisRange.AxisId].Interval = axisRange.Interval;
        }

        /// <summary>
        /// Immutable snapshot of one axis's range, recorded by Execute and read by Revert.
        /// </summary>
        private class AxisRange
        {
            public AxisRange(Guid axisId, double? minimum, double? maximum, double? interval)
            {
                AxisId = axisId;
                Minimum = minimum;
                Maximum = maximum;
                Interval = interval;
            }

            public Guid AxisId { get; }
            public double? Minimum { get; }
            public double? Maximum { get; }
            public double? Interval { get; }
        }
    }
}

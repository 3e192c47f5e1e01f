/*
 * Changes the plot type of the series that the SeriesCommand base marks as affected. Execute
 * records each series' own chart-type override so that Revert can restore all of them along with
 * the chart-wide type.
 */
using System.Collections.Generic;
using GarmeFen.Resources.Charts;
using Pelvazo.Collections;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ChangeSeriesPlotTypeCommand : SeriesCommand
    {
        private ChartType _previousChartType;
        private Dictionary<SeriesAppearance, ChartType?> _previousSeriesChartTypes;

        public ChangeSeriesPlotTypeCommand(IChartViewState viewState) : base(viewState) { }

        public ChartType ChartType { get; set; }

        public override void Execute()
        {
            _previousSeriesChartTypes = new Dictionary<SeriesAppearance, ChartType?>();
            _previousChartType = ChartAppearance.ChartType;
            // A series type that equals the chart-wide type is stored as null. For example, a
            // chart of Line with ChartType Line gives null, and ChartType Bar gives Bar.
            var newChartType = ChartType != ChartAppearance.ChartType
                ? ChartType
                : (ChartType?) null;

            AffectedSeries.ForEach(s =>
                                   {
                                       _previousSeriesChartTypes[s] = s.ChartType;
                                       s.ChartType = newChartType;
                                   });
        }

        public override void Revert()
        {
            // Execute only reads ChartAppearance.ChartType, so this writes back the value it saw.
            ChartAppearance.ChartType = _previousChartType;
            _previousSeriesChartTypes.ForEach(s => s.Key.ChartType = s.Value);
        }
    }
}

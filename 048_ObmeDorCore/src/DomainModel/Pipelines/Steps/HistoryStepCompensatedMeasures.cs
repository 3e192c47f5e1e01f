/*
 * Decides whether a column is a compensated measure. The pipeline must have a history step, the
 * column must be an enabled measure aggregated by sum, and the history step's reporting settings
 * must fall in the second of their three Match cases.
 */
using Pelvazo.Collections;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    [SingleInstance(As = new[] { typeof(IHistoryStepCompensatedMeasures) })]
    public class HistoryStepCompensatedMeasures : IHistoryStepCompensatedMeasures
    {
        private readonly IHistoryStepProvider _historyStepProvider;

        public HistoryStepCompensatedMeasures(IHistoryStepProvider historyStepProvider)
        {
            _historyStepProvider = historyStepProvider;
        }

        public bool IsCompensatedMeasure(IPipeline pipeline, IColumn column)
        {
            var historyStep = _historyStepProvider.GetHistoryStep(pipeline);
            // With no history step nothing is compensated, whatever the column's analytics say.
            if (historyStep == null)
                return false;

            if (!IsSumMeasure(column, pipeline))
                return false;

            return historyStep.ReportingSettings.Match(
                _ => false,
                _ => true,
                _ => false);
        }

        private static bool IsSumMeasure(IColumn column, IPipeline pipeline)
        {
            var analytics = pipeline.Analytics.ColumnAnalytics.Get(column.Id);
            // A null analytics result fails the property pattern, so a column without analytics is
            // never treated as a sum measure.
            return analytics is { MeasureAnalytics.Enabled: true, MeasureAnalytics.AggregationType: MeasureAggregationType.Sum };
        }
    }
}

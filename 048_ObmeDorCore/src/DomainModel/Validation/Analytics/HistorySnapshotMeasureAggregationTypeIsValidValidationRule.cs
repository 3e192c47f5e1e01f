using System;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    /// <summary>
    /// Warns when a measure of a snapshotting history step is summed: a snapshot table repeats each
    /// row once per snapshot date, so a sum across dates counts it many times (the history rules
    /// expect such measures to use LastNonEmpty, see HistoryStepCubeSupportsLastNonEmptyValidationRule).
    /// </summary>
    internal class HistorySnapshotMeasureAggregationTypeIsValidValidationRule : IValidationRule
    {
        private readonly IHistoryStep _historyStep;
        private readonly IColumnWithAnalytics _column;

        public HistorySnapshotMeasureAggregationTypeIsValidValidationRule(IValidationContext validationContext, IHistoryStep historyStep,
            IColumnWithAnalytics column)
        {
            _historyStep = historyStep;
            _column = column;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.HistorySnapshotMeasureAggregationTypeInvalid;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Warning;
        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)_column.Name.Display);

        public bool? Validate()
        {
            if (!ValidationContext.Pipeline.Analytics.MeasureGroupEnabled || !_column.MeasureAnalytics.Enabled)
                return null;

            if (_historyStep.ReportingSettings is not HistorySnapshottingSettings)
                return null;

            return _column.MeasureAnalytics.AggregationType != MeasureAggregationType.Sum;
        }
    }
}

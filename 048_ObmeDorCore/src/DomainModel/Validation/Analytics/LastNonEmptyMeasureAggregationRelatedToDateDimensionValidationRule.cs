/*
 * Requires a measure with last-non-empty aggregation to be tied to a date dimension. Either its
 * own pipeline is an enabled date dimension, or one of its cube relationships resolves to one. The
 * injected IPipelineTypeJudge decides whether a pipeline is a date pipeline.
 */
using System;
using System.Linq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    internal class LastNonEmptyMeasureAggregationRelatedToDateDimensionValidationRule : IValidationRule
    {
        private readonly IPipelineTypeJudge _pipelineTypeJudge;

        public LastNonEmptyMeasureAggregationRelatedToDateDimensionValidationRule(IValidationContext validationContext, IPipelineTypeJudge pipelineTypeJudge)
        {
            _pipelineTypeJudge = pipelineTypeJudge;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.LastNonEmptyMeasureNotRelatedToDateDimension;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(MeasureAggregationType.LastNonEmpty);

        public bool? Validate()
        {
            IColumnWithAnalytics measure = ValidationContext.ColumnWithAnalytics;
            IPipeline pipeline = ValidationContext.Pipeline;

            // Skipped unless the measure group and the column's measure analytics are both
            // enabled.
            if (AnalyticsDisabled(pipeline, measure)) return null;

            // Measures with any other aggregation are not this rule's concern.
            if (measure.MeasureAnalytics.AggregationType != MeasureAggregationType.LastNonEmpty) return null;

            // The pipeline itself is checked first. Otherwise, any relationship whose resolved
            // primary key pipeline is an enabled date dimension is enough to pass.
            return PipelineIsDateDimension(pipeline)
                   || pipeline.CubeRelationships.Any(r => PipelineIsDateDimension(r.ResolvePrimaryKey()));
        }

        private static bool AnalyticsDisabled(IPipeline pipeline, IColumnWithAnalytics column)
        {
            return !pipeline.Analytics.MeasureGroupEnabled ||
                   !column.MeasureAnalytics.Enabled;
        }

        private bool PipelineIsDateDimension(IPipeline? pipeline)
        {
            // A null pipeline counts as not a date dimension. The pipeline must also have its
            // dimension enabled, not just be a date pipeline.
            return pipeline != null
                   && pipeline.Analytics.DimensionEnabled
                   && _pipelineTypeJudge.IsDatePipeline(pipeline);
        }
    }
}

/*
 * Restricts the aggregation of enabled measures by the pipeline's materialization mode. Only
 * TrackChanges is constrained.
 */
using System;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    /// <summary>
    /// Fails when an enabled measure of a TrackChanges pipeline is aggregated other than by Sum:
    /// such pipelines put only Sum measures into the cube (CubeModelPipelineMeasureGroupExtensions.Measures).
    /// </summary>
    internal class MeasureAggregationSupportedForMaterializationModeValidationRule : IValidationRule
    {
        private readonly IPipeline _pipeline;

        public MeasureAggregationSupportedForMaterializationModeValidationRule(IValidationContext validationContext, IPipeline pipeline)
        {
            _pipeline = pipeline;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.MeasureAggregationNotSupportedForMaterializationMode;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        /// <summary>
        /// The measure and its display name come from ValidationContext.ColumnWithAnalytics, not
        /// from a constructor argument, so the context must carry the column.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)ValidationContext.ColumnWithAnalytics.Name.Display);

        public bool? Validate()
        {
            var measure = ValidationContext.ColumnWithAnalytics.MeasureAnalytics;
            // The rule is skipped when the pipeline has no measure group enabled or this measure
            // is off.
            if (!_pipeline.Analytics.MeasureGroupEnabled || !measure.Enabled)
                return null;

            // Every other materialization mode accepts any aggregation.
            if (_pipeline.MaterializationMode != PipelineMaterializationMode.TrackChanges)
                return true;

            // For example, a TrackChanges measure aggregated by Sum passes, while the same measure
            // set to any other aggregation type fails.
            return measure.AggregationType == MeasureAggregationType.Sum;
        }
    }
}

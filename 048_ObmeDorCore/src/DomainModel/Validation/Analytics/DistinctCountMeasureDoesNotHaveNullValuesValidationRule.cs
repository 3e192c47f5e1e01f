/*
 * Fails when a distinct-count measure column contains null values, based on cached profiling info.
 * The null count comes from ICachedDataInfoProvider. CachedDataInfoProvider reads that count from
 * the data info of the pipeline's last step, or from the loader when there are no steps.
 */
using System;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    internal class DistinctCountMeasureDoesNotHaveNullValuesValidationRule : IValidationRule
    {
        private readonly ICachedDataInfoProvider _dataInfoProvider;

        internal DistinctCountMeasureDoesNotHaveNullValuesValidationRule(IValidationContext validationContext, ICachedDataInfoProvider dataInfoProvider)
        {
            ValidationContext = validationContext;
            _dataInfoProvider = dataInfoProvider;
        }

        public Enum Code => ValidationCode.DistinctCountMeasureHasNullValues;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.ColumnWithAnalytics.Name.Display);

        public bool? Validate()
        {
            // Skipped unless the pipeline's measure group is enabled.
            if (!ValidationContext.Pipeline.Analytics.MeasureGroupEnabled) return null;

            if (!ColumnIsADistinctCountMeasure(ValidationContext.ColumnWithAnalytics)) return null;

            ColumnDataInfo dataInfo = _dataInfoProvider.GetDataInfo(ValidationContext.ColumnWithAnalytics.Id);

            // Without profiling info the null count is unknown, so the rule is skipped rather than
            // failed.
            if (dataInfo == null) return null;

            // Passes only when there are no nulls. For example, a NullCount of 3 fails.
            return dataInfo.NullCount == 0;
        }

        private static bool ColumnIsADistinctCountMeasure(IColumnWithAnalytics columnWithAnalytics)
        {
            return columnWithAnalytics.MeasureAnalytics.Enabled &&
                   columnWithAnalytics.MeasureAnalytics.AggregationType == MeasureAggregationType.DistinctCount;
        }
    }
}

/*
 * Abstract base for error-severity measure aggregation rules. Validate returns null when the
 * pipeline's measure group or the column's measure analytics are disabled. Otherwise the verdict
 * comes from the subclass's IsSelectedMeasureValid. Subclasses also supply Code and
 * MessageArguments.
 */
using System;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    internal abstract class MeasureAggregationSupportedValidationRule : IValidationRule
    {
        public abstract Enum Code { get; }

        protected MeasureAggregationSupportedValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public abstract IStringFormatArguments MessageArguments { get; }

        public bool? Validate()
        {
            var column = ValidationContext.ColumnWithAnalytics;

            if (AnalyticsDisabled(ValidationContext.Pipeline, column))
                return null;

            return IsSelectedMeasureValid(column);
        }

        /// <summary>
        /// Called only for columns that passed the enabled check, so implementations can rely on
        /// measure analytics being enabled.
        /// </summary>
        protected abstract bool IsSelectedMeasureValid(IColumnWithAnalytics column);

        private static bool AnalyticsDisabled(IPipeline pipeline, IColumnWithAnalytics column)
        {
            return
                !pipeline.Analytics.MeasureGroupEnabled
                || !column.MeasureAnalytics.Enabled;
        }
    }
}

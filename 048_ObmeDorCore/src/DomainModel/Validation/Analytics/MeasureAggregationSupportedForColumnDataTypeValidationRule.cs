/*
 * Error rule that rejects measure aggregations the column's SQL data type can't carry. Validate
 * returns null when the pipeline's measure group or the column's measure analytics are disabled.
 * Integer and numeric columns accept any aggregation. Date and date-time columns reject arithmetic
 * ones. String, binary and boolean columns also reject Min and Max. The message gets the localized
 * aggregation name and the data type's friendly name.
 */
using System;
using GarmeFen.Core.Localization;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    internal class MeasureAggregationSupportedForColumnDataTypeValidationRule : IValidationRule
    {
        public MeasureAggregationSupportedForColumnDataTypeValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.MeasureAggregationNotSupportedForDataType;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(
            ValidationContext.ColumnWithAnalytics.MeasureAnalytics.AggregationType.GetLocalized())
            .Add(ValidationContext.ColumnWithAnalytics.DataType.FriendlyName);

        public bool? Validate()
        {
            var column = ValidationContext.ColumnWithAnalytics;
            if (AnalyticsDisabled(ValidationContext.Pipeline, column))
                return null;

            var aggregationType = column.MeasureAnalytics.AggregationType;

            // Match takes one lambda per SQL type kind, in the order integer, string, dateTime,
            // numeric, binary, boolean, date, so reordering them changes which rule applies.
            // Example: a date-time column with Max passes; with Average it fails.
            return column.DataType.ToSqlDataType()
                .Match(
                    integer => true,
                    @string => !(ArithmeticAggregation(aggregationType) || ComparativeAggregation(aggregationType)),
                    dateTime => !ArithmeticAggregation(aggregationType),
                    numeric => true,
                    binary => !(ArithmeticAggregation(aggregationType) || ComparativeAggregation(aggregationType)),
                    boolean => !(ArithmeticAggregation(aggregationType) || ComparativeAggregation(aggregationType)),
                    date => !ArithmeticAggregation(aggregationType));
        }

        private static bool ComparativeAggregation(MeasureAggregationType aggregationType) =>
            aggregationType switch
            {
                MeasureAggregationType.Min 
                    or MeasureAggregationType.Max => true,
                _ => false
            };

        /// <summary>
        /// Semi-additive types count as arithmetic, so LastNonEmpty or LastChild on a date column
        /// fails just as Sum does.
        /// </summary>
        private static bool ArithmeticAggregation(MeasureAggregationType aggregationType) =>
            aggregationType == MeasureAggregationType.Sum
            || aggregationType == MeasureAggregationType.Average
            || SemiAdditiveAggregation(aggregationType);

        private static bool SemiAdditiveAggregation(MeasureAggregationType aggregationType) =>
            aggregationType switch
            {
                MeasureAggregationType.LastNonEmpty
                    or MeasureAggregationType.LastChild => true,
                _ => false
            };

        /// <summary>
        /// Checks the pipeline flag first; either disabled flag makes the rule not apply.
        /// </summary>
        private static bool AnalyticsDisabled(IPipeline pipeline, IColumnWithAnalytics column)
        {
            return
                   !pipeline.Analytics.MeasureGroupEnabled
                   || !column.MeasureAnalytics.Enabled;
        }
    }
}

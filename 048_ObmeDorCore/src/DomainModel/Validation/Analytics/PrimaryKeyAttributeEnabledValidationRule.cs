/*
 * Requires the pipeline's primary key column to have attribute analytics enabled when a dimension
 * is enabled and not in lite mode. The rule runs for each column's context, but only the context
 * whose column is the primary key column returns a result.
 */
using System;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    internal class PrimaryKeyAttributeEnabledValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema _schema;

        public PrimaryKeyAttributeEnabledValidationRule(IValidationContext validationContext, IPipelineTableSchema schema)
        {
            _schema = schema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.PrimaryKeyAttributeNotEnabled;

        public IValidationContext ValidationContext { get;  }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            var pipeline = ValidationContext.Pipeline;
            var dimensionAnalytics = pipeline.Analytics.DimensionAnalytics;
            // Lite-mode dimensions and disabled dimensions are exempt, so the rule returns null
            // for them.
            if (!dimensionAnalytics.Enabled || dimensionAnalytics.LiteMode) return null;

            var columnWithAnalytics = ValidationContext.ColumnWithAnalytics;

            // The primary key column is looked up in the schema by its id through Safe. A null
            // result skips the rule.
            var primaryKeyColumn = pipeline.Analytics.PrimaryKeyColumnId.Safe(id => _schema[id]);
            // Columns other than the primary key return null, so only the key column's context can
            // produce the error.
            if (primaryKeyColumn == null || !columnWithAnalytics.Id.Equals(primaryKeyColumn.Id)) return null;

            // Fails when the key column's attribute analytics is off.
            return columnWithAnalytics.AttributeAnalytics.Enabled;
        }
    }
}

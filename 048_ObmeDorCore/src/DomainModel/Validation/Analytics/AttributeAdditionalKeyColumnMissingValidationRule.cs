/*
 * Checks that the additional key column referenced by an attribute still resolves against the
 * pipeline table schema, and reports an error when it does not. Validate skips the check by
 * returning null unless the pipeline's dimension analytics and the column's attribute analytics
 * are both enabled.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    internal class AttributeAdditionalKeyColumnMissingValidationRule : IValidationRule
    {
        private readonly ILocalColumnReference _additionalKeyColumnReference;
        private readonly IPipelineTableSchema _schema;

        public AttributeAdditionalKeyColumnMissingValidationRule(
            IValidationContext validationContext,
            ILocalColumnReference additionKeyColumnReference,
            IPipelineTableSchema schema)
        {
            _additionalKeyColumnReference = additionKeyColumnReference;
            _schema = schema;

            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.AttributeAdditionalKeyColumnMissing;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Message arguments are, in order: the column's display name, the referenced key column's
        /// name, and the pipeline's display name in the default culture.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.ColumnWithAnalytics.Name.Display.Value)
                                                      .Add(_additionalKeyColumnReference.Name.Value)
                                                      .Add(ValidationContext.Pipeline.Name.Display.DefaultCultureValue);

        public bool? Validate()
        {
            var dimensionAnalytics = ValidationContext.Pipeline.Analytics.DimensionAnalytics;
            var attributeAnalytics = ValidationContext.ColumnWithAnalytics.AttributeAnalytics;

            if (!dimensionAnalytics.Enabled || !attributeAnalytics.Enabled) return null;

            // Passes when Resolve finds the column in the schema. A null result means the
            // referenced column is absent, so the rule fails.
            return _additionalKeyColumnReference.Resolve(_schema) != null;
        }
    }
}

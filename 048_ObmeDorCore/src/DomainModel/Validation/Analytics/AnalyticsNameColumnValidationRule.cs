/*
 * Error-severity rule that checks that an enabled attribute's name column, when set, still
 * resolves in the pipeline table schema. It applies only when the model doesn't support tabular
 * deployment and the pipeline's dimension is enabled; otherwise Validate returns null instead of a
 * verdict. The message gets the column's display name, the name column's name (null when unset)
 * and the pipeline's display name in the default culture.
 */
using System;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    internal class AnalyticsNameColumnValidationRule : IValidationRule
    {
        private IPipelineTableSchema _schema;

        public AnalyticsNameColumnValidationRule(IValidationContext validationContext, IPipelineTableSchema schema)
        {
            _schema = schema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.AnalyticsNameColumnMissing;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            StringFormatArguments.Empty
                .Add(ValidationContext.ColumnWithAnalytics.Name.Display)
                .Add(ValidationContext.ColumnWithAnalytics.AttributeAnalytics.NameColumn?.Name)
                .Add(ValidationContext.Pipeline.Name.Display.DefaultCultureValue);

        public bool? Validate()
        {
            var analytics = ValidationContext.ColumnWithAnalytics.AttributeAnalytics;

            if (!ShouldValidate(analytics))
                return null;

            return ValidateNameColumn(analytics);
        }

        private bool ShouldValidate(IAttributeAnalytics attributeAnalytics)
        {
            return attributeAnalytics.Enabled
                   && !ValidationContext.Model.SupportsTabularDeployment()
                   && ValidationContext.Pipeline.Analytics.DimensionEnabled;
        }

        private bool ValidateNameColumn(IAttributeAnalytics attributeAnalytics)
        {
            // A column with no name column passes. One that doesn't resolve against the schema
            // given to the constructor fails.
            return attributeAnalytics.NameColumn == null
                   || attributeAnalytics.NameColumn.Resolve(_schema) != null;
        }
    }
}

/*
 * Fails with an error when a level's attribute id has no matching column in the pipeline table
 * schema. The message names the hierarchy, since no column name exists to show.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Hierarchy
{
    internal class HierarchyLevelColumnMissingValidationRule : IValidationRule
    {
        private IPipelineTableSchema _schema;

        public HierarchyLevelColumnMissingValidationRule(IValidationContext validationContext, IPipelineTableSchema pipelineTableSchema)
        {
            _schema = pipelineTableSchema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.HierarchyLevelColumnMissing;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.HierarchyAnalytics.Name.DefaultCultureValue);

        public bool? Validate()
        {
            if (!ValidationContext.Pipeline.Analytics.DimensionEnabled || !ValidationContext.HierarchyAnalytics.Enabled)
            {
                return null;
            }

            var attributeId = ValidationContext.HierarchyLevel.AttributeId;
            var attribute = _schema[attributeId];

            return attribute != null;
        }
    }
}

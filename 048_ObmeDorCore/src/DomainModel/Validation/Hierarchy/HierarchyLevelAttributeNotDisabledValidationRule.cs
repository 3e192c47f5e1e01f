/*
 * Fails with an error when a level's attribute exists in the schema but its attribute analytics
 * are disabled. The message shows the column name, which Validate records. A missing column passes
 * here, because it is reported by the missing-column rule.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Hierarchy
{
    internal class HierarchyLevelAttributeNotDisabledValidationRule : IValidationRule
    {
        private IPipelineTableSchema _schema;
        private string? _columnName;

        public HierarchyLevelAttributeNotDisabledValidationRule(IValidationContext validationContext, IPipelineTableSchema pipelineTableSchema)
        {
            _schema = pipelineTableSchema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.HierarchyLevelAttributeAnalyticsDisabled;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_columnName!);

        public bool? Validate()
        {
            if (!ValidationContext.Pipeline.Analytics.DimensionEnabled || !ValidationContext.HierarchyAnalytics.Enabled)
            {
                return null;
            }

            var attributeId = ValidationContext.HierarchyLevel.AttributeId;
            var column = _schema[attributeId];

            // Returns before _columnName is set, so MessageArguments is only used after a false
            // result, which always has a name.
            if (column == null)
            {
                return true;
            }

            _columnName = column.Name.Display!;

            // The result is the enabled flag itself: false fails the rule.
            return ValidationContext.Pipeline.Analytics[attributeId].AttributeAnalytics.Enabled;
        }
    }
}

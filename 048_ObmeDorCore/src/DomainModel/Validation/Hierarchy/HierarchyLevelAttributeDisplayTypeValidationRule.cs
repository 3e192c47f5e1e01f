/*
 * Fails with an error when a level's attribute has a display type of MemberProperty or
 * ParentChildHierarchy. A missing column passes, and disabled attribute analytics give null,
 * because other level rules report those cases. The message pairs the column name with the
 * localized display type.
 */
using GarmeFen.Core.Localization;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Hierarchy
{
    internal class HierarchyLevelAttributeDisplayTypeValidationRule : IValidationRule
    {
        private IPipelineTableSchema _schema;
        private string? _columnName;

        public HierarchyLevelAttributeDisplayTypeValidationRule(IValidationContext validationContext, IPipelineTableSchema pipelineTableSchema)
        {
            _schema = pipelineTableSchema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.HierarchyLevelAttributeDisplayTypeInvalid;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Reads the display type from analytics again when the message is built; the column name
        /// comes from Validate.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_columnName!).Add(ValidationContext.Pipeline.Analytics[AttributeId].AttributeAnalytics.AttributeDisplayType.GetLocalized());

        private ColumnId AttributeId => ValidationContext.HierarchyLevel.AttributeId;

        public bool? Validate()
        {
            if (!ValidationContext.Pipeline.Analytics.DimensionEnabled || !ValidationContext.HierarchyAnalytics.Enabled)
            {
                return null;
            }

            var column = _schema[AttributeId];
            if (column == null)
            {
                return true;
            }

            // Recorded before the analytics check, so the name is set even when Validate then
            // returns null.
            _columnName = column.Name.Display!;

            var attributeAnalytics = ValidationContext.Pipeline.Analytics[AttributeId];
            if (!attributeAnalytics.AttributeAnalytics.Enabled)
            {
                return null;
            }

            // All other display types pass.
            return attributeAnalytics.AttributeAnalytics.AttributeDisplayType != AttributeDisplayType.MemberProperty
                && attributeAnalytics.AttributeAnalytics.AttributeDisplayType != AttributeDisplayType.ParentChildHierarchy;
        }
    }
}

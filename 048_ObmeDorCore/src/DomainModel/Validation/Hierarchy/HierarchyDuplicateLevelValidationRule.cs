/*
 * Fails with an error when the current level's attribute id appears on more than one level of the
 * same hierarchy. The message names the hierarchy and the bracketed column.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.Hierarchy
{
    internal class HierarchyDuplicateLevelValidationRule : IValidationRule
    {
        private IPipelineTableSchema _schema;

        public HierarchyDuplicateLevelValidationRule(IValidationContext validationContext, IPipelineTableSchema pipelineTableSchema)
        {
            _schema = pipelineTableSchema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.DuplicateHierarchyLevels;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.HierarchyAnalytics.Name.DefaultCultureValue)
            .Add("[" + ColumnName() + "]");

        /// <summary>
        /// Looks the column up again each time the message is built rather than caching it during
        /// Validate.
        /// </summary>
        private string ColumnName()
        {
            var attributeId = ValidationContext.HierarchyLevel!.AttributeId;
            return _schema[attributeId]!.Name.Display!;
        }

        public bool? Validate()
        {
            var hierarchyAnalytics = ValidationContext.HierarchyAnalytics;
            if (!ValidationContext.Pipeline.Analytics.DimensionEnabled || !hierarchyAnalytics.Enabled)
            {
                return null;
            }

            var hierarchyLevel = ValidationContext.HierarchyLevel;

            // A level whose column is gone from the schema passes here, leaving that case to the
            // missing-column rule.
            if (hierarchyLevel.AttributeId != null && _schema[hierarchyLevel.AttributeId] == null)
            {
                return true;
            }

            // The current level is itself among the matches. For levels A, B, A, checking either A
            // level finds two matches, so the sequence handed to IsSingular has two items.
            return hierarchyAnalytics.Levels.Where(l => l.AttributeId.Equals(hierarchyLevel.AttributeId)).IsSingular();
        }
    }
}

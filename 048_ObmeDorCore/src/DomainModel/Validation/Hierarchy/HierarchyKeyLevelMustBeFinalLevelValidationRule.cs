/*
 * Fails with an error when a level other than the last one uses the pipeline's primary key column
 * as its attribute. The final level is always accepted. When no primary key column can be resolved
 * from the schema, every level passes.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Hierarchy
{
    internal class HierarchyKeyLevelMustBeFinalLevelValidationRule : IValidationRule
    {
        private IPipelineTableSchema _schema;

        public HierarchyKeyLevelMustBeFinalLevelValidationRule(IValidationContext validationContext, IPipelineTableSchema schema)
        {
            _schema = schema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.HierarchyKeyLevelNotFinalLevel;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            // The dimension check and the hierarchy check each return null on their own, with no
            // difference in outcome.
            if (!ValidationContext.Pipeline.Analytics.DimensionEnabled)
            {
                return null;
            }

            if (!ValidationContext.HierarchyAnalytics.Enabled)
            {
                return null;
            }

            var hierarchyLevel = ValidationContext.HierarchyLevel;

            if (IsFinalLevel(hierarchyLevel))
            {
                return true;
            }

            // The primary key id is mapped through Safe to its schema column, so an id unknown to
            // the schema ends in the null branch below.
            var primaryKeyColumn = ValidationContext.Pipeline.Analytics.PrimaryKeyColumnId.Safe(id => _schema[id]);
            if (primaryKeyColumn == null)
            {
                return true;
            }

            // For levels Year, Month, Key with Key as the primary key, Key passes as the final
            // level, while Key placed second would fail.
            return !hierarchyLevel.AttributeId.Equals(primaryKeyColumn.Id);
        }

        /// <summary>
        /// Compares by level Id. Last() throws on an empty sequence, but this rule is only built
        /// for a level taken from this hierarchy's Levels, so the list holds at least one item.
        /// </summary>
        private bool IsFinalLevel(HierarchyLevel hierarchyLevel)
        {
            return ValidationContext.HierarchyAnalytics.Levels.Last().Id == hierarchyLevel.Id;
        }
    }
}

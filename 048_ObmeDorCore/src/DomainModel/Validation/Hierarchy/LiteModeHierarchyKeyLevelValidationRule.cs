/*
 * Fails with an error when lite mode is on and the current level uses the pipeline's primary key
 * column as its attribute. Any other combination passes, as does a pipeline whose primary key
 * cannot be resolved to a schema column.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Hierarchy
{
    internal class LiteModeHierarchyKeyLevelValidationRule : IValidationRule
    {
        private IPipelineTableSchema _schema;

        public LiteModeHierarchyKeyLevelValidationRule(IValidationContext validationContext, IPipelineTableSchema schema)
        {
            _schema = schema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.LiteModeHierarchyKeyLevelExists;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            var pipeline = ValidationContext.Pipeline;
            if (!pipeline.Analytics.DimensionEnabled || !ValidationContext.HierarchyAnalytics.Enabled)
            {
                return null;
            }

            var primaryKeyColumn = pipeline.Analytics.PrimaryKeyColumnId.Safe(id => _schema[id]);

            if (primaryKeyColumn == null)
            {
                return true;
            }

            // Fails only when both hold: the level is the key column and LiteMode is true. For
            // example, key level with lite mode off passes, and non-key level with lite mode on
            // passes.
            return !ValidationContext.HierarchyLevel.AttributeId.Equals(primaryKeyColumn.Id) || !pipeline.Analytics.DimensionAnalytics.LiteMode;
        }
    }
}

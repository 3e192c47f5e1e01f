/*
 * Fails a cube relationship whose history revision inference column resolves to the warehouse
 * modified time column of the incremental load schema. Validate passes through three gates, each
 * returning null: no column id is set, no history step is found for the relationship's primary
 * key, or the column does not resolve against the pipeline schema. Only after all three does it
 * return a verdict, and the message carries no arguments.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class HistoryRevisionInferenceColumnIsNotPelvazoTimeStampColumnValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema _pipelineSchema;
        private readonly ICubeRelationship _relationship;
        private readonly IHistoryStepProvider _historyStepProvider;

        public HistoryRevisionInferenceColumnIsNotPelvazoTimeStampColumnValidationRule(IValidationContext validationContext,
            IPipelineTableSchema pipelineSchema,
            ICubeRelationship relationship,
            IHistoryStepProvider historyStepProvider)
        {
            _pipelineSchema = pipelineSchema;
            _relationship = relationship;
            _historyStepProvider = historyStepProvider;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.RelationshipRevisionInferenceColumnIsPelvazoTimestampColumn;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            // The null-conditional makes a missing inference column and a missing ColumnId both
            // lead to null.
            if (_relationship.HistoryRevisionInferenceColumn?.ColumnId == null)
            {
                return null;
            }

            // The rule applies only when a history step is found for the relationship's primary
            // key.
            if (_relationship.ResolvePrimaryKey().Safe(_historyStepProvider.GetHistoryStep) == null)
            {
                return null;
            }

            // Resolved against the pipeline schema given at construction, not against the primary
            // key's schema.
            IColumn historyRevisionInferenceColumn = _relationship.HistoryRevisionInferenceColumn?.Resolve(_pipelineSchema);
            if (historyRevisionInferenceColumn == null)
            {
                return null;
            }

            // Negated: true means the column is not the warehouse modified time column.
            return !WarehouseIncrementalLoadSchema.IsWarehouseModifiedTimeColumn(historyRevisionInferenceColumn);
        }
    }
}

/*
 * Fails with an error when a relationship names a history revision inference column that cannot be
 * resolved in the given pipeline schema. The check is skipped, returning null, when no inference
 * column id is set or when the provider finds no history step for the relationship's primary key.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using Pelvazo.Primitives;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class HistoryRevisionInferenceColumnExistsValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema _pipelineSchema;
        private readonly ICubeRelationship _relationship;
        private readonly IHistoryStepProvider _historyStepProvider;

        public HistoryRevisionInferenceColumnExistsValidationRule(IValidationContext validationContext,
                                                                  IPipelineTableSchema pipelineSchema,
                                                                  ICubeRelationship relationship,
                                                                  IHistoryStepProvider historyStepProvider)
        {
            _pipelineSchema = pipelineSchema;
            _relationship = relationship;
            _historyStepProvider = historyStepProvider;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RelationshipRevisionInferenceColumnMissing;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Because of the null-conditional operator, the message argument is null when the
        /// relationship has no inference column.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_relationship.HistoryRevisionInferenceColumn?.Name);

        public bool? Validate()
        {
            // An unset inference column is what
            // RelationshipHasHistoryRevisionInferenceColumnValidationRule reports. Here it yields
            // no verdict.
            if (_relationship.HistoryRevisionInferenceColumn?.ColumnId == null)
            {
                return null;
            }

            // When no history step is found for the primary key, this rule yields no verdict.
            if (_relationship.ResolvePrimaryKey().Safe(_historyStepProvider.GetHistoryStep) == null)
            {
                return null;
            }

            // The column is resolved against the schema passed to the constructor. True means the
            // column was found there.
            return _relationship.HistoryRevisionInferenceColumn?.Resolve(_pipelineSchema) != null;
        }
    }
}

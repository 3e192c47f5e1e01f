/*
 * Fails with an error when a relationship's history revision inference column resolves to a data
 * type other than DateTimeDataType. It uses the same guards as the existence rule: no verdict when
 * no inference column id is set, or when the primary key has no history step. A column that is set
 * but does not resolve in the schema also fails here.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class HistoryRevisionInferenceColumnIsValidDateTypeValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema _pipelineSchema;
        private readonly ICubeRelationship _relationship;
        private readonly IHistoryStepProvider _historyStepProvider;

        public HistoryRevisionInferenceColumnIsValidDateTypeValidationRule(IValidationContext validationContext,
                                                                           IPipelineTableSchema pipelineSchema,
                                                                           ICubeRelationship relationship,
                                                                           IHistoryStepProvider historyStepProvider)
        {
            _pipelineSchema = pipelineSchema;
            _relationship = relationship;
            _historyStepProvider = historyStepProvider;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RelationshipRevisionInferenceColumnDataTypeInvalid;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Unlike the existence rule, the message carries no column name.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            // After this null-conditional guard, the unconditional Resolve call below is reached
            // only with a non-null inference column.
            if (_relationship.HistoryRevisionInferenceColumn?.ColumnId == null)
            {
                return null;
            }

            if (_relationship.ResolvePrimaryKey().Safe(_historyStepProvider.GetHistoryStep) == null)
            {
                return null;
            }

            // An unresolved column makes the null-conditional give null, and an "is" test on null
            // is false. So a missing column fails this rule as well as the existence rule.
            return
                _relationship.HistoryRevisionInferenceColumn.Resolve(_pipelineSchema)?.DataType is DateTimeDataType;
        }
    }
}

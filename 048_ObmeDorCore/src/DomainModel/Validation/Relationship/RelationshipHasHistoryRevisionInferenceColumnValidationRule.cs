/*
 * Fails with an error when a relationship has no history revision inference column although its
 * primary key has a history step whose revision output column is a key of that pipeline. It gives
 * no verdict when the primary key does not resolve, has no history step, or does not treat the
 * revision column as a key.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class RelationshipHasHistoryRevisionInferenceColumnValidationRule : IValidationRule
    {
        private readonly ICubeRelationship _relationship;
        private readonly IHistoryStepProvider _historyStepProvider;

        public RelationshipHasHistoryRevisionInferenceColumnValidationRule(IValidationContext validationContext,
                                                                           ICubeRelationship relationship,
                                                                           IHistoryStepProvider historyStepProvider)
        {
            _relationship = relationship;
            _historyStepProvider = historyStepProvider;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RelationshipHasNoRevisionInferenceColumn;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_relationship.Name.DefaultCultureValue);

        public bool? Validate()
        {
            var primaryKey = _relationship.ResolvePrimaryKey();

            // An unresolved primary key gives no verdict.
            if (primaryKey == null)
            {
                return null;
            }

            var historyStep = _historyStepProvider.GetHistoryStep(primaryKey);

            // The revision output column id comes from the history step's settings. An inference
            // column is demanded only when the primary key's analytics mark that column as a key.
            if (historyStep == null || primaryKey.Analytics.IsKey(historyStep.HistorySettings.RevisionColumnSettings.OutputColumnId) == false)
            {
                return null;
            }

            // Only the presence of a column id is tested here. Whether it resolves and whether it
            // is a date are checked by the two HistoryRevisionInferenceColumn rules.
            return _relationship.HistoryRevisionInferenceColumn?.ColumnId != null;
        }
    }
}

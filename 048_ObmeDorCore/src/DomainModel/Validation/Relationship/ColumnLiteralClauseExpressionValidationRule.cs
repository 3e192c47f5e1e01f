/*
 * Checks that the remote literal of a relationship clause can be converted to the data type of the
 * local foreign-key column under the clause's operator. Validate wraps the injected converter in
 * an operator-aware judge and records the value the verdict reports. That recorded value then
 * feeds MessageArguments, so the message only carries it after Validate has run.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class ColumnLiteralClauseExpressionValidationRule : IValidationRule
    {
        private readonly FlexibleRelationshipForeignKeyColumnClauseExpression _columnClauseExpression;
        private readonly ICanConvertValueJudge _canConvertValueJudge;
        private readonly IForeignKeyColumnReferenceResolver _resolver;
        private readonly ILiteralClauseExpression _remoteExpression;
        private readonly OperatorType _operatorType;
        /// <summary>
        /// Set only by Validate and null until then.
        /// </summary>
        private String _failedValue;

        public ColumnLiteralClauseExpressionValidationRule(
            IValidationContext validationContext,
            FlexibleRelationshipForeignKeyColumnClauseExpression columnClauseExpression,
            ICanConvertValueJudge canConvertValueJudge,
            IForeignKeyColumnReferenceResolver resolver,
            ILiteralClauseExpression remoteExpression,
            OperatorType operatorType)
        {
            _columnClauseExpression = columnClauseExpression;
            _canConvertValueJudge = canConvertValueJudge;
            _resolver = resolver;
            _remoteExpression = remoteExpression;
            _operatorType = operatorType;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RelationshipClauseIncompatibleColumnLiteralExpressions;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(LocalColumn.DataType.FriendlyName)
                .Add(_failedValue);

        public Boolean? Validate()
        {
            if (LocalColumn == null || RemoteLiteral == null)
                return null;

            // A new operator-aware wrapper is built around the plain converter on each call, so
            // operator-specific handling applies without the caller injecting it.
            var verdict = new OperatorAwareCanConvertValueJudge(_canConvertValueJudge)
                .CanConvertValue(RemoteLiteral, LocalColumn.DataType, _operatorType);

            _failedValue = verdict.Value;

            return verdict.CanConvert;
        }

        private IColumn LocalColumn => _resolver.ResolveForeignKey(_columnClauseExpression.Column);

        /// <summary>
        /// Null-conditional: a missing remote expression counts as a null literal, which makes
        /// Validate return null.
        /// </summary>
        private String RemoteLiteral => _remoteExpression?.Value;
    }
}

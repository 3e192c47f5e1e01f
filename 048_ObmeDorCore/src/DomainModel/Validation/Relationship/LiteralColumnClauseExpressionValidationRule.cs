/*
 * Checks that the local literal of a relationship clause converts to the data type of the remote
 * primary-key column under the clause's operator; it mirrors the column-literal rule with the
 * sides swapped. Validate runs an operator-aware wrapper around the injected converter and keeps
 * the verdict's value. MessageArguments later reports that value first, followed by the column's
 * type name, so the message depends on Validate having run.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class LiteralColumnClauseExpressionValidationRule : IValidationRule
    {
        private readonly FlexibleRelationshipForeignKeyLiteralClauseExpression _localLiteralClauseExpression;
        private readonly ICanConvertValueJudge _canConvertValueJudge;
        private readonly IPrimaryKeyColumnReferenceResolver _resolver;
        private readonly FlexibleRelationshipPrimaryKeyColumnClauseExpression _remoteColumnClauseExpression;
        private readonly OperatorType _operatorType;
        /// <summary>
        /// Null until Validate records the verdict's value.
        /// </summary>
        private String _failedValue;

        public LiteralColumnClauseExpressionValidationRule(
            IValidationContext validationContext,
            FlexibleRelationshipForeignKeyLiteralClauseExpression localLiteralClauseExpression,
            ICanConvertValueJudge canConvertValueJudge,
            IPrimaryKeyColumnReferenceResolver resolver,
            FlexibleRelationshipPrimaryKeyColumnClauseExpression remoteColumnClauseExpression,
            OperatorType operatorType)
        {
            _localLiteralClauseExpression = localLiteralClauseExpression;
            _canConvertValueJudge = canConvertValueJudge;
            _resolver = resolver;
            _remoteColumnClauseExpression = remoteColumnClauseExpression;
            _operatorType = operatorType;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RelationshipClauseIncompatibleLiteralColumnExpressions;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(_failedValue)
                .Add(Column.DataType.FriendlyName);

        public Boolean? Validate()
        {
            // A missing literal or an unresolved column yields no verdict instead of a failure.
            if (LocalLiteral == null || Column == null)
                return null;

            // A fresh wrapper is built on every call, so the operator passed at construction
            // shapes the conversion check.
            var verdict = new OperatorAwareCanConvertValueJudge(_canConvertValueJudge)
                .CanConvertValue(LocalLiteral, Column.DataType, _operatorType);

            _failedValue = verdict.Value;

            return verdict.CanConvert;
        }

        private String LocalLiteral => _localLiteralClauseExpression?.Value;

        /// <summary>
        /// Re-resolved against the primary-key side on each read; nothing is cached.
        /// </summary>
        private IColumn Column => _resolver.ResolvePrimaryKey(_remoteColumnClauseExpression.Column);
    }
}

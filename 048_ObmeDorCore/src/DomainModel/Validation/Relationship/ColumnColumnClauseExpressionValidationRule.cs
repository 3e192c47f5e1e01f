/*
 * Checks that the foreign-key column on the local side of a relationship clause and the
 * primary-key column on the remote side have data types that the injected judge deems compatible.
 * Both columns are resolved through the resolver on every access. Validate gives no verdict while
 * either side fails to resolve.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class ColumnColumnClauseExpressionValidationRule : IValidationRule
    {
        private readonly ICompatibleDataTypesForFilterJudge _dataTypesCompatibleJudge;
        private readonly IColumnReferenceResolver _resolver;
        private readonly FlexibleRelationshipForeignKeyColumnClauseExpression _columnClauseExpression;
        private readonly FlexibleRelationshipPrimaryKeyColumnClauseExpression _remoteColumnClauseExpression;

        public ColumnColumnClauseExpressionValidationRule(
            IValidationContext validationContext,
            ICompatibleDataTypesForFilterJudge dataTypesCompatibleJudge,
            IColumnReferenceResolver resolver,
            FlexibleRelationshipForeignKeyColumnClauseExpression columnClauseExpression,
            FlexibleRelationshipPrimaryKeyColumnClauseExpression remoteColumnClauseExpression)
        {
            _dataTypesCompatibleJudge = dataTypesCompatibleJudge;
            _resolver = resolver;
            _columnClauseExpression = columnClauseExpression;
            _remoteColumnClauseExpression = remoteColumnClauseExpression;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RelationshipClauseIncompatibleColumnColumnExpressions;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// The two friendly type names come from freshly resolved columns, local first and remote
        /// second.
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            StringFormatArguments.Empty
                .Add(LocalColumn.DataType.FriendlyName)
                .Add(RemoteColumn.DataType.FriendlyName);

        public Boolean? Validate()
        {
            // Null means no verdict. An unresolved column is left to the existence rules that the
            // factories yield alongside this one, so this rule does not also report a type
            // mismatch.
            if (LocalColumn == null || RemoteColumn == null)
                return null;

            // The judge alone decides compatibility; this rule only supplies the two resolved data
            // types, local first.
            return _dataTypesCompatibleJudge.AreCompatible(LocalColumn.DataType, RemoteColumn.DataType);
        }

        /// <summary>
        /// These are computed properties, so each read calls the resolver again. Validate resolves
        /// each column up to twice, and nothing is cached between Validate and MessageArguments.
        /// </summary>
        private IColumn LocalColumn => _resolver.ResolveForeignKey(_columnClauseExpression.Column);
        private IColumn RemoteColumn => _resolver.ResolvePrimaryKey(_remoteColumnClauseExpression.Column);
    }
}

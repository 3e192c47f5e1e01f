/*
 * Warns when the two columns of a relationship clause resolve to data types of different runtime
 * classes. The local column is resolved against the foreign-key side and the remote column against
 * the primary-key side, through the resolver. Both are resolved again on every property read.
 * Validate gives no verdict when either column is missing, when the judge finds the types
 * incompatible, or when the pair matches the clause's original source mapping. Otherwise it
 * compares the data type classes.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    public class ColumnColumnClauseExpressionDataTypesSameValidationRule : IValidationRule
    {
        private readonly ICompatibleDataTypesForFilterJudge _dataTypesCompatibleJudge;
        private readonly IColumnReferenceResolver _resolver;
        private readonly FlexibleRelationshipForeignKeyColumnClauseExpression _columnClauseExpression;
        private readonly FlexibleRelationshipPrimaryKeyColumnClauseExpression _remoteColumnClauseExpression;
        private readonly IRelationshipMappingMatchesSourceMappingJudge _relationshipMappingMatchesSourceMappingJudge;

        public ColumnColumnClauseExpressionDataTypesSameValidationRule(IValidationContext validationContext,
                                                                       ICompatibleDataTypesForFilterJudge dataTypesCompatibleJudge,
                                                                       IColumnReferenceResolver resolver,
                                                                       FlexibleRelationshipForeignKeyColumnClauseExpression columnClauseExpression,
                                                                       FlexibleRelationshipPrimaryKeyColumnClauseExpression remoteColumnClauseExpression,
                                                                       IRelationshipMappingMatchesSourceMappingJudge relationshipMappingMatchesSourceMappingJudge)
        {
            _dataTypesCompatibleJudge = dataTypesCompatibleJudge;
            _resolver = resolver;
            _columnClauseExpression = columnClauseExpression;
            _remoteColumnClauseExpression = remoteColumnClauseExpression;
            _relationshipMappingMatchesSourceMappingJudge = relationshipMappingMatchesSourceMappingJudge;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RelationshipClauseColumnColumnExpressionsDifferentDataType;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        /// <summary>
        /// Computed on each read, so one Validate call resolves the foreign-key column several
        /// times. A null result means the reference did not resolve.
        /// </summary>
        private IColumn LocalColumn => _resolver.ResolveForeignKey(_columnClauseExpression.Column);

        private IColumn RemoteColumn => _resolver.ResolvePrimaryKey(_remoteColumnClauseExpression.Column);

        /// <summary>
        /// Both columns must resolve before these arguments are read, because DataType is
        /// dereferenced on each of them directly.
        /// </summary>
        public IStringFormatArguments MessageArguments => StringFormatArguments.Empty.Add(LocalColumn.DataType.FriendlyName)
                                                                                    .Add(RemoteColumn.DataType.FriendlyName);

        public bool? Validate()
        {
            if (LocalColumn == null || RemoteColumn == null)
            {
                return null;
            }

            // Incompatible types give no verdict here. Only pairs the judge accepts reach the
            // class comparison below.
            if (_dataTypesCompatibleJudge.AreCompatible(LocalColumn.DataType, RemoteColumn.DataType) == false)
            {
                return null;
            }

            // A column pair that matches the clause's original source mapping is exempt from the
            // warning.
            if (MatchesSourceClause())
            {
                return null;
            }

            // Compares the exact runtime types of the two DataType objects, not their friendly
            // names. Two instances of the same DataType class give true even if their other
            // settings differ.
            return LocalColumn.DataType.GetType() == RemoteColumn.DataType.GetType();
        }

        private bool MatchesSourceClause()
        {
            // This is false when the clause has no original source column mapping, so the
            // exemption applies only once such a mapping exists. The judge receives the freshly
            // resolved local and remote columns.
            return ValidationContext.RelationshipClause.OriginalSourceColumnMapping != null && _relationshipMappingMatchesSourceMappingJudge.MappingMatchesSourceMapping(LocalColumn,
                                                                                                                                                                        RemoteColumn,
                                                                                                                                                                        ValidationContext.RelationshipClause.OriginalSourceColumnMapping);
        }
    }
}

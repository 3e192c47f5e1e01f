/*
 * Turns a relationship clause of a lookup filter into a query constraint object. The foreign-key
 * expression is the local side and the primary-key expression is the remote side. Each side is
 * matched as a column, a literal or a named parameter. Create picks a builder by operator: null
 * and empty checks use the single column side, string operators pair a local expression with a
 * remote string condition, In lists values against whichever side is a column, and the remaining
 * operators become a two-expression comparison. The result is wrapped in a NOT when the clause is
 * negated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using DataType = ObmeDor.Core.Relational.DataType;
using ParameterNotFoundException = ObmeDor.Core.DomainModel.Parameters.ParameterNotFoundException;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    // Creates a constraint for a relationship of a filter (Lookup) step
    // Assumes the foreign key is declared as local and primary key as remote
    public class RelationshipConstraintFactory : IConstraintFactory<IRelationshipClause>
    {
        /// <summary>
        /// The local creator builds columns for foreign-key (local) references and the remote
        /// creator for primary-key (remote) references, so the two must not be swapped.
        /// </summary>
        private readonly IColumnReferenceQColumnCreator _localColumnReferenceQColumnCreator, _remoteColumnReferenceQColumnCreator;
        /// <summary>
        /// These schemas resolve column references to columns so their data types can be read in
        /// ClauseDataTypes.
        /// </summary>
        private readonly IPipelineTableSchema _foreignKeySchema, _primaryKeySchema;
        private readonly IParameterResolver _parametersResolver;
        private readonly IParameterListValueProvider _parameterListValueProvider;
        private readonly LiteralClauseExpressionCreator _literalClauseExpressionCreator;

        // At least one of the references must be to a column
        public RelationshipConstraintFactory(IColumnReferenceQColumnCreator localColumnReferenceQColumnCreator,
            IColumnReferenceQColumnCreator remoteColumnReferenceQColumnCreator, IPipelineTableSchema foreignKeySchema,
            IPipelineTableSchema primaryKeySchema, IParameterResolver parametersResolver,
            IParameterListValueProvider parameterListValueProvider,
            LiteralClauseExpressionCreator literalClauseExpressionCreator)
        {
            _localColumnReferenceQColumnCreator = localColumnReferenceQColumnCreator;
            _remoteColumnReferenceQColumnCreator = remoteColumnReferenceQColumnCreator;
            _foreignKeySchema = foreignKeySchema;
            _primaryKeySchema = primaryKeySchema;
            _parametersResolver = parametersResolver;
            _parameterListValueProvider = parameterListValueProvider;
            _literalClauseExpressionCreator = literalClauseExpressionCreator;
        }

        public IConstraint Create(IRelationshipClause clause)
        {
            // Negation is applied after the operator-specific constraint is built, so a negated
            // Equal clause becomes NOT(local = remote).
            IConstraint constraint = CreateConstraint(clause);

            if (!clause.Not)
            {
                return constraint;
            }

            IConstraint notConstraint = new QNotConstraint(constraint);
            return notConstraint;
        }

        private IConstraint CreateConstraint(IRelationshipClause clause)
        {
            switch (clause.Operator)
            {
                // The unary operators ignore the non-column side and test only the column chosen
                // by GetUnaryConstraintColumn.
                case OperatorType.IsNull:
                    return CreateIsNullConstraint(clause);
                case OperatorType.IsNotNull:
                    return CreateIsNotNullConstraint(clause);
                case OperatorType.IsEmpty:
                    return CreateIsEmptyConstraint(clause);
                // HasValue is NOT(IsNull OR IsEmpty), so a column holding either null or '' fails
                // it.
                case OperatorType.HasValue:
                    return new QNotConstraint(
                        new QCompositeConstraint(
                            new[]
                            {
                                CreateIsNullConstraint(clause),
                                CreateIsEmptyConstraint(clause)
                            },
                            CompositeConstraintOperator.Or));
                // For the string operators the local side becomes an expression and the remote
                // side becomes a string condition, which is either a column or a plain value.
                case OperatorType.Contains:
                    return new QContainsConstraint(CreateLocalQStringCondition(clause),
                        CreateRemoteQStringCondition(clause));
                case OperatorType.StartsWith:
                    return new QStartsWithConstraint(CreateLocalQStringCondition(clause),
                        CreateRemoteQStringCondition(clause));
                case OperatorType.EndsWith:
                    return new QEndsWithConstraint(CreateLocalQStringCondition(clause),
                        CreateRemoteQStringCondition(clause));
                case OperatorType.In:
                    return CreateInConstraint(clause);
                // Comparison operators reach this branch. Each side is built with the opposite
                // side's data type, so a literal or parameter takes the type of the column it is
                // compared with. For example, a local int column compared with a remote literal
                // builds the remote literal as int.
                default:
                    (DataType localDataType, DataType remoteDataType) = ClauseDataTypes(clause);

                    var localClauseExpressionSqlExpressionCreator =
                        new ClauseExpressionSqlExpressionCreator(_localColumnReferenceQColumnCreator, _literalClauseExpressionCreator, _parametersResolver);
                    IExpression localExpression =
                        localClauseExpressionSqlExpressionCreator.CreateExpression(clause.ForeignKeyExpression,
                            remoteDataType);

                    var remoteClauseExpressionSqlExpressionCreator =
                        new ClauseExpressionSqlExpressionCreator(_remoteColumnReferenceQColumnCreator, _literalClauseExpressionCreator, _parametersResolver);
                    IExpression remoteExpression =
                        remoteClauseExpressionSqlExpressionCreator.CreateExpression(clause.PrimaryKeyExpression,
                            localDataType);

                    // CreateConstraintOperator runs only after both expressions are built, so an
                    // unsupported operator throws after the parameters have already been resolved.
                    return new QTwoExpressionConstraint(
                        localExpression,
                        CreateConstraintOperator(clause.Operator),
                        remoteExpression);
            }
        }

        /// <summary>
        /// A side that is not a column has no column reference, so its data type comes back null.
        /// </summary>
        private (DataType localDataType, DataType remoteDataType) ClauseDataTypes(IRelationshipClause clause)
        {
            IColumn remoteColumn = GetColumnReference(clause.PrimaryKeyExpression)
                .Safe(c => c.Resolve(_primaryKeySchema));
            IColumn localColumn = GetColumnReference(clause.ForeignKeyExpression)
                .Safe(c => c.Resolve(_foreignKeySchema));
            // Comparisons and In need at least one column to supply a data type, so a clause with
            // two non-column sides is rejected here.
            if (remoteColumn == null && localColumn == null)
            {
                throw new InvalidOperationException("At least one side must be a column");
            }

            return (localColumn?.DataType,
                remoteColumn?.DataType);
        }

        private IConstraint CreateIsNullConstraint(IRelationshipClause clause)
        {
            return new QNullConstraint(GetUnaryConstraintColumn(clause), NullConstraintOperator.IsNull);
        }

        private IConstraint CreateIsNotNullConstraint(IRelationshipClause clause)
        {
            return new QNullConstraint(GetUnaryConstraintColumn(clause), NullConstraintOperator.IsNotNull);
        }

        private IConstraint CreateIsEmptyConstraint(IRelationshipClause clause)
        {
            return new QTwoExpressionConstraint(GetUnaryConstraintColumn(clause), ConstraintOperator.Equal,
                QLiteral.EmptyString);
        }

        // Returns the one column that isn't null as it can't have a parameter or string constant other than the empty string
        private QColumn GetUnaryConstraintColumn(IRelationshipClause clause)
        {
            // A missing foreign-key expression means the remote side holds the column. Otherwise
            // the local foreign-key expression is taken as the column.
            if (clause.ForeignKeyExpression == null)
            {
                return _remoteColumnReferenceQColumnCreator.CreateQColumn(GetColumnReference(clause.PrimaryKeyExpression));
            }

            return _localColumnReferenceQColumnCreator.CreateQColumn(GetColumnReference(clause.ForeignKeyExpression));
        }

        private static IColumnReference GetColumnReference(
            IFlexibleRelationshipForeignKeyClauseExpression clauseExpression)
        {
            // Yields the referenced column for the column case and null for the literal and
            // parameter cases. Callers use the null to detect which side is a column.
            return clauseExpression.Match(column => column.Column, _ => null,
                _ => null);
        }

        private static IColumnReference GetColumnReference(
            IFlexibleRelationshipPrimaryKeyClauseExpression clauseExpression)
        {
            return clauseExpression.Match(column => column.Column, _ => null,
                _ => null);
        }

        private IExpression CreateLocalQStringCondition(IRelationshipClause clause)
        {
            // A literal becomes a string literal. A parameter is looked up by name and throws
            // ParameterNotFoundException when it cannot be resolved.
            return clause.ForeignKeyExpression.Match<IExpression>(
                column => _localColumnReferenceQColumnCreator.CreateQColumn(column.Column),
                literal => new QLiteral(SqlStringDataType.Default, literal.Value),
                parameter =>
                {
                    // The parameter's value is always typed as the default string type, whatever
                    // the parameter holds.
                    SqlStringDataType qualifier = SqlStringDataType.Default;
                    Maybe<IParameter> resolvedParameter = _parametersResolver.Resolve(parameter.Name);
                    return new QLiteral(qualifier,
                        resolvedParameter.Select(p => p.Value)
                            .OrThrow(new ParameterNotFoundException(parameter.Name)));
                }
            );
        }

        private QStringCondition CreateRemoteQStringCondition(IRelationshipClause clause)
        {
            // This mirrors the local case but wraps the result in a string condition. A column
            // becomes a column condition, and a literal or resolved parameter becomes a value
            // condition.
            return clause.PrimaryKeyExpression.Match<QStringCondition>(
                column => new QStringColumnCondition(_remoteColumnReferenceQColumnCreator.CreateQColumn(column.Column)),
                literal => new QStringValueCondition(literal.Value),
                parameter =>
                {
                    Maybe<IParameter> resolvedParameter = _parametersResolver.Resolve(parameter.Name);
                    string value = resolvedParameter.Select(p => p.Value)
                        .OrThrow(new ParameterNotFoundException(parameter.Name));
                    return new QStringValueCondition(value);
                });
        }

        /// <summary>
        /// The column side becomes the tested operand and the other side supplies the list of
        /// values. The list is typed by the remote column's data type when there is one, and by the
        /// local column's type otherwise.
        /// </summary>
        private QInConstraint CreateInConstraint(IRelationshipClause clause)
        {
            (DataType localDataType, DataType remoteDataType) = ClauseDataTypes(clause);

            // When the foreign-key side is not a column, for example a parameter list, the remote
            // column is tested with IN against the local values.
            if (GetColumnReference(clause.ForeignKeyExpression) == null)
            {
                return CreateRemoteColumnInLocalConstraint(clause, remoteDataType ?? localDataType);
            }

            return CreateLocalColumnInRemoteConstraint(clause, remoteDataType ?? localDataType);
        }

        private QInConstraint CreateLocalColumnInRemoteConstraint(IRelationshipClause clause, DataType dataType)
        {
            // The values come from the primary-key expression. They can be columns, literals or
            // parameter lists, expanded through the parameter list value provider.
            var remoteExpressionCreator = new ClauseExpressionQInValuesProvider(_remoteColumnReferenceQColumnCreator, _parametersResolver, _parameterListValueProvider);

            QColumn localColumn = _localColumnReferenceQColumnCreator.CreateQColumn(GetColumnReference(clause.ForeignKeyExpression));
            IEnumerable<IExpression> columnExpressions =
                remoteExpressionCreator.GetInValueExpressions(clause.PrimaryKeyExpression, dataType);
            var qInConstraint = new QInConstraint(localColumn, columnExpressions);
            return qInConstraint;
        }

        private QInConstraint CreateRemoteColumnInLocalConstraint(IRelationshipClause clause, DataType dataType)
        {
            // Here the roles are reversed: the local creator produces the list values from the
            // foreign-key expression.
            var localInExpressionCreator = new ClauseExpressionQInValuesProvider(_localColumnReferenceQColumnCreator, _parametersResolver, _parameterListValueProvider);

            QColumn remoteColumn = _remoteColumnReferenceQColumnCreator.CreateQColumn(GetColumnReference(clause.PrimaryKeyExpression));
            IEnumerable<IExpression> columnExpressions =
                localInExpressionCreator.GetInValueExpressions(clause.ForeignKeyExpression, dataType);
            var qInConstraint = new QInConstraint(remoteColumn, columnExpressions);
            return qInConstraint;
        }

        /// <summary>
        /// Only the five comparison operators map here. Any other operator reaching the default
        /// branch of CreateConstraint throws NotImplementedException with the operator's name.
        /// </summary>
        private static ConstraintOperator CreateConstraintOperator(OperatorType clauseOperator)
        {
            switch (clauseOperator)
            {
                case OperatorType.Equal:
                    return ConstraintOperator.Equal;
                case OperatorType.GreaterThan:
                    return ConstraintOperator.GreaterThan;
                case OperatorType.GreaterThanOrEqual:
                    return ConstraintOperator.GreaterThanOrEqual;
                case OperatorType.LessThan:
                    return ConstraintOperator.LessThan;
                case OperatorType.LessThanOrEqual:
                    return ConstraintOperator.LessThanOrEqual;
                default:
                    throw new NotImplementedException($"Filter constraint not implemented: {clauseOperator}");
            }
        }
    }
}

/*
 * Lazily builds the validation rules for a relationship clause whose local operand is a
 * foreign-key column. The local column is first checked for presence, for existence in the
 * foreign-key schema and for fitness with the operator. If there is a remote operand, the clause
 * then gets a binary-operator check plus rules chosen by that operand's kind; if not, it gets a
 * unary-operator check. Every method is an iterator, so no rule is constructed and no schema is
 * read until the caller enumerates the result, and each enumeration creates fresh rule instances.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    public class ColumnLocalExpressionRemoteClauseExpressionRuleFactory
    {
        /// <summary>
        /// Shared by both column-to-column data-type rules.
        /// </summary>
        private readonly ICompatibleDataTypesForFilterJudge _compatibleDataTypesForFilterJudge;
        /// <summary>
        /// Used only for parameter operands. Literal operands get the plain converter instead, and
        /// the literal rule wraps it itself.
        /// </summary>
        private readonly IOperatorAwareCanConvertValueJudge _operatorAwareCanConvertValueJudge;
        private readonly ICanConvertValueJudge _canConvertValueJudge;

        public ColumnLocalExpressionRemoteClauseExpressionRuleFactory(
            ICompatibleDataTypesForFilterJudge compatibleDataTypesForFilterJudge,
            IOperatorAwareCanConvertValueJudge operatorAwareCanConvertValueJudge,
            ICanConvertValueJudge canConvertValueJudge)
        {
            _compatibleDataTypesForFilterJudge = compatibleDataTypesForFilterJudge;
            _operatorAwareCanConvertValueJudge = operatorAwareCanConvertValueJudge;
            _canConvertValueJudge = canConvertValueJudge;
        }

        public IEnumerable<IValidationRule> CreateRules(
            IValidationContext validationContext,
            FlexibleRelationshipForeignKeyColumnClauseExpression localExpression,
            OperatorType operatorType,
            IFlexibleRelationshipPrimaryKeyClauseExpression remoteExpression,
            IColumnReferenceResolver columnResolver,
            IParameterResolver parameterResolver)
        {
            // These three local-column rules come first whatever the remote side is, and each is
            // bound to the foreign-key schema.
            yield return new ColumnClauseExpressionHasColumnValidationRule(
                validationContext,
                localExpression.Column);
            yield return new ColumnClauseExpressionExistsValidationRule(
                validationContext,
                localExpression.Column,
                columnResolver.ForeignKeySchema);
            yield return new ColumnDataTypeCompatibleWithOperatorValidationRule(
                validationContext,
                localExpression.Column,
                columnResolver.ForeignKeySchema);

            // A null remote operand means a single-operand clause, which is checked only for
            // having a unary operator.
            if (remoteExpression != null)
            {
                yield return new TwoOperandsAreComparedUsingBinaryOperatorClauseExpressionValidationRule(validationContext);

                // Match hands the remote operand to the handler for its kind (column, literal or
                // parameter), and the rules from the chosen handler are passed through one by one.
                foreach (var rule in remoteExpression.Match(
                    column => ValidateColumnClauseExpression(validationContext, localExpression, column, columnResolver),
                    literal => ValidateLiteralClauseExpression(validationContext, localExpression, operatorType, literal, columnResolver),
                    parameter => ValidateParameterClauseExpression(validationContext, localExpression, operatorType, parameter, columnResolver, parameterResolver)))
                {
                    yield return rule;
                }
            }
            else
            {
                yield return new SingleOperandHasUnaryOperatorClauseExpressionValidationRule(validationContext);
            }
        }

        private IEnumerable<IValidationRule> ValidateColumnClauseExpression(
            IValidationContext validationContext,
            FlexibleRelationshipForeignKeyColumnClauseExpression localExpression,
            FlexibleRelationshipPrimaryKeyColumnClauseExpression remoteExpression,
            IColumnReferenceResolver columnResolver)
        {
            // The remote column is checked against the primary-key schema, mirroring the local
            // checks against the foreign-key schema.
            var primaryKeySchema = columnResolver.PrimaryKeySchema;

            yield return new ColumnClauseExpressionHasColumnValidationRule(
                validationContext,
                remoteExpression.Column);
            yield return new ColumnClauseExpressionExistsValidationRule(
                validationContext,
                remoteExpression.Column,
                primaryKeySchema);
            yield return new ColumnDataTypeCompatibleWithOperatorValidationRule(
                validationContext,
                remoteExpression.Column,
                primaryKeySchema);
            yield return new ColumnColumnClauseExpressionValidationRule(
                    validationContext,
                    _compatibleDataTypesForFilterJudge,
                    columnResolver,
                    localExpression,
                    remoteExpression);
            // Besides the compatibility rule above, this second type rule gets a judge built from
            // both schemas.
            yield return new ColumnColumnClauseExpressionDataTypesSameValidationRule(
                    validationContext,
                    _compatibleDataTypesForFilterJudge,
                    columnResolver,
                    localExpression,
                    remoteExpression,
                    new RelationshipMappingMatchesSourceMappingJudge(
                        columnResolver.ForeignKeySchema,
                        columnResolver.PrimaryKeySchema));
            yield return new TwoColumnsAreComparedUsingInOperatorClauseExpressionValidationRule(validationContext);
        }

        private IEnumerable<IValidationRule> ValidateLiteralClauseExpression(
            IValidationContext validationContext,
            FlexibleRelationshipForeignKeyColumnClauseExpression localExpression,
            OperatorType operatorType,
            FlexibleRelationshipPrimaryKeyLiteralClauseExpression remoteExpression,
            IColumnReferenceResolver columnResolver)
        {
            // The literal branch checks that a value is present, then that it converts to the
            // local column's type under the given operator.
            yield return new LiteralClauseExpressionExistsValidationRule(validationContext, remoteExpression);
            yield return new ColumnLiteralClauseExpressionValidationRule(validationContext, localExpression, _canConvertValueJudge, columnResolver, remoteExpression, operatorType);
        }

        private IEnumerable<IValidationRule> ValidateParameterClauseExpression(
            IValidationContext validationContext,
            FlexibleRelationshipForeignKeyColumnClauseExpression localExpression,
            OperatorType operatorType,
            FlexibleRelationshipPrimaryKeyParameterClauseExpression remoteExpression,
            IColumnReferenceResolver columnResolver,
            IParameterResolver parameterResolver)
        {
            yield return new ParameterClauseExpressionExistsValidationRule(validationContext, remoteExpression, parameterResolver);
            // The parameter rule resolves the local column from the foreign-key schema and uses
            // the operator-aware judge directly.
            yield return new ParameterColumnClauseExpressionValidationRule(
                validationContext,
                _operatorAwareCanConvertValueJudge,
                columnResolver.ForeignKeySchema,
                remoteExpression,
                localExpression.Column,
                parameterResolver,
                operatorType);
        }
    }
}

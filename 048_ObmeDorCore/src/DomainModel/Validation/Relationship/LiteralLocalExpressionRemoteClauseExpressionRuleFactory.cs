/*
 * Lazily builds the validation rules for a relationship clause whose local operand is a literal,
 * and the literal's presence is checked first. A remote operand adds the binary-operator rule and
 * rules chosen by its kind. A missing remote operand adds both a rule requiring the single operand
 * to be a column and the unary-operator rule. A literal remote ends with a rule that always fails.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    public class LiteralLocalExpressionRemoteClauseExpressionRuleFactory
    {
        /// <summary>
        /// Passed to the literal-to-column conversion rule, which wraps it in an operator-aware
        /// judge itself.
        /// </summary>
        private readonly ICanConvertValueJudge _canConvertValueJudge;

        public LiteralLocalExpressionRemoteClauseExpressionRuleFactory(ICanConvertValueJudge canConvertValueJudge)
        {
            _canConvertValueJudge = canConvertValueJudge;
        }

        public IEnumerable<IValidationRule> CreateRules(
            IValidationContext validationContext,
            FlexibleRelationshipForeignKeyLiteralClauseExpression localExpression,
            OperatorType operatorType,
            IFlexibleRelationshipPrimaryKeyClauseExpression remoteExpression,
            IColumnReferenceResolver columnResolver,
            IParameterResolver parameterResolver)
        {
            yield return new LiteralClauseExpressionExistsValidationRule(validationContext, localExpression);

            if (remoteExpression != null)
            {
                yield return new TwoOperandsAreComparedUsingBinaryOperatorClauseExpressionValidationRule(validationContext);

                foreach (var rule in remoteExpression.Match(
                    column => ValidateColumnClauseExpression(validationContext, localExpression, operatorType, column, columnResolver),
                    literal => ValidateLiteralClauseExpression(validationContext, literal),
                    parameter => ValidateParameterClauseExpression(validationContext, parameter, parameterResolver)))
                {
                    yield return rule;
                }
            }
            else
            {
                // A lone literal gets both single-operand rules, so the operand kind and the
                // operator can each fail on their own.
                yield return new SingleOperandIsAColumnClauseExpressionValidationRule(validationContext);
                yield return new SingleOperandHasUnaryOperatorClauseExpressionValidationRule(validationContext);
            }
        }

        private IEnumerable<IValidationRule> ValidateColumnClauseExpression(
            IValidationContext validationContext,
            FlexibleRelationshipForeignKeyLiteralClauseExpression localExpression,
            OperatorType operatorType,
            FlexibleRelationshipPrimaryKeyColumnClauseExpression remoteExpression,
            IColumnReferenceResolver columnResolver)
        {
            // These are the same three column checks as the column factory's remote branch, run
            // against the primary-key schema.
            yield return new ColumnClauseExpressionHasColumnValidationRule(
                validationContext,
                remoteExpression.Column);
            yield return new ColumnClauseExpressionExistsValidationRule(
                validationContext,
                remoteExpression.Column,
                columnResolver.PrimaryKeySchema);
            yield return new ColumnDataTypeCompatibleWithOperatorValidationRule(
                validationContext,
                remoteExpression.Column,
                columnResolver.PrimaryKeySchema);
            // Converts the local literal to the remote column's type, using the operator passed to
            // the factory.
            yield return new LiteralColumnClauseExpressionValidationRule(
                    validationContext,
                    localExpression,
                    _canConvertValueJudge,
                    columnResolver,
                    remoteExpression,
                    operatorType);
        }

        /// <summary>
        /// Static because it needs no judge: a literal-to-literal pairing fails whatever the values
        /// are.
        /// </summary>
        private static IEnumerable<IValidationRule> ValidateLiteralClauseExpression(
            IValidationContext validationContext,
            FlexibleRelationshipPrimaryKeyLiteralClauseExpression remoteExpression)
        {
            yield return new LiteralClauseExpressionExistsValidationRule(validationContext, remoteExpression);
            yield return new LiteralLiteralClauseExpressionValidationRule(validationContext);
        }

        private static IEnumerable<IValidationRule> ValidateParameterClauseExpression(
            IValidationContext validationContext,
            FlexibleRelationshipPrimaryKeyParameterClauseExpression remoteExpression,
            IParameterResolver parameterResolver)
        {
            // For a parameter remote, this checks that the parameter resolves, then adds the rule
            // about comparing a parameter with a column.
            yield return new ParameterClauseExpressionExistsValidationRule(validationContext, remoteExpression, parameterResolver);
            yield return new ParameterComparedToColumnValidationRule(validationContext);
        }
    }
}

/*
 * Builds the validation rules for a relationship clause whose local operand is a parameter,
 * choosing them by the shape of the remote operand. The local parameter's existence rule is always
 * produced first. With a remote operand, a binary-operator rule follows, then rules chosen through
 * Match by whether the remote side is a column, a literal or a parameter. Without one,
 * single-operand rules follow. All rules are yielded lazily, so none is constructed until the
 * caller enumerates the result.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    public class ParameterLocalExpressionRemoteClauseExpressionRuleFactory
    {
        /// <summary>
        /// Used only by the column branch, for the rule that checks parameter-to-column conversion.
        /// </summary>
        private readonly IOperatorAwareCanConvertValueJudge _canConvertValueJudge;

        public ParameterLocalExpressionRemoteClauseExpressionRuleFactory(IOperatorAwareCanConvertValueJudge canConvertValueJudge)
        {
            _canConvertValueJudge = canConvertValueJudge;
        }

        /// <summary>
        /// Because this is an iterator, problems with the arguments show up only while the result
        /// is enumerated, not at the call.
        /// </summary>
        public IEnumerable<IValidationRule> CreateRules(ValidationContext validationContext,
                                                        FlexibleRelationshipForeignKeyParameterClauseExpression localExpression,
                                                        OperatorType operatorType,
                                                        IFlexibleRelationshipPrimaryKeyClauseExpression remoteExpression,
                                                        IColumnReferenceResolver columnResolver,
                                                        IParameterResolver parameterResolver)
        {
            yield return new ParameterClauseExpressionExistsValidationRule(validationContext, localExpression, parameterResolver);

            // A null remote operand marks a one-operand clause, which takes the else branch.
            if (remoteExpression != null)
            {
                yield return new TwoOperandsAreComparedUsingBinaryOperatorClauseExpressionValidationRule(validationContext);

                // The three delegates receive the remote operand typed as a column, literal or
                // parameter expression. The sequence Match returns is flattened into this one.
                foreach (var rule in remoteExpression.Match(column => ValidateColumnClauseExpression(validationContext, localExpression, operatorType, column, columnResolver, parameterResolver),
                                                            literal => ValidateLiteralClauseExpression(validationContext),
                                                            parameter => ValidateParameterClauseExpression(validationContext, parameter, parameterResolver)))
                {
                    yield return rule;
                }
            }
            else
            {
                // One-operand clauses get these two rules after the parameter existence rule, and
                // no column or conversion rules.
                yield return new SingleOperandIsAColumnClauseExpressionValidationRule(validationContext);

                yield return new SingleOperandHasUnaryOperatorClauseExpressionValidationRule(validationContext);
            }
        }

        /// <summary>
        /// The remote column sits on the primary-key side, so the rules here that take a schema are
        /// given the primary-key schema.
        /// </summary>
        private IEnumerable<IValidationRule> ValidateColumnClauseExpression(IValidationContext validationContext,
                                                                            FlexibleRelationshipForeignKeyParameterClauseExpression localExpression,
                                                                            OperatorType operatorType,
                                                                            FlexibleRelationshipPrimaryKeyColumnClauseExpression remoteExpression,
                                                                            IColumnReferenceResolver columnResolver,
                                                                            IParameterResolver parameterResolver)
        {
            var schema = columnResolver.PrimaryKeySchema;

            yield return new ColumnClauseExpressionHasColumnValidationRule(validationContext, remoteExpression.Column);
            yield return new ColumnClauseExpressionExistsValidationRule(validationContext, remoteExpression.Column, schema);
            yield return new ColumnDataTypeCompatibleWithOperatorValidationRule(validationContext, remoteExpression.Column, schema);
            // ParameterColumnClauseExpressionValidationRule itself gives no verdict when the
            // column does not resolve, so it does not rely on the three rules above to guard it.
            // It needs the instance judge, which is why this helper is not static while the other
            // two are.
            yield return new ParameterColumnClauseExpressionValidationRule(validationContext, _canConvertValueJudge, schema, localExpression, remoteExpression.Column, parameterResolver, operatorType);
        }

        private static IEnumerable<IValidationRule> ValidateLiteralClauseExpression(IValidationContext validationContext)
        {
            // A literal remote operand produces only the rule that always fails.
            yield return new ParameterComparedToColumnValidationRule(validationContext);
        }

        private static IEnumerable<IValidationRule> ValidateParameterClauseExpression(IValidationContext validationContext,
                                                                                      FlexibleRelationshipPrimaryKeyParameterClauseExpression remoteExpression,
                                                                                      IParameterResolver parameterResolver)
        {
            // A remote parameter gets its own existence check before the rule that always fails.
            yield return new ParameterClauseExpressionExistsValidationRule(validationContext, remoteExpression, parameterResolver);
            yield return new ParameterComparedToColumnValidationRule(validationContext);
        }
    }
}

/*
 * Chooses the validation rules for one filter clause value according to whether it is a column, a
 * literal or a parameter. GetRules dispatches through the expression's Match, and each private
 * overload yields a fixed, ordered sequence of rules built from the same context and schema. The
 * overloads use yield return, so no rule object is constructed until the caller enumerates the
 * sequence. The literal and parameter data-type rules share the operator-aware judge held by the
 * factory. The column data-type rules each get a new compatible-data-types judge.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Validation.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    /// <summary>
    /// Builds a set of validation rules based on the <see cref="IFilterClauseExpression"/> sub-type.
    /// </summary>
    internal class StepFilterClauseExpressionValidationRuleFactory
    {
        /// <summary>
        /// A single instance is passed to every literal and parameter data-type rule this factory
        /// creates.
        /// </summary>
        private readonly IOperatorAwareCanConvertValueJudge _operatorAwareCanConvertValueJudge;

        /// <summary>
        /// Initialises a new instance of the <see cref="StepFilterClauseExpressionValidationRuleFactory" /> class.
        /// </summary>
        /// <param name="operatorAwareCanConvertValueJudge">Judge for literals, based on the operator.</param>
        public StepFilterClauseExpressionValidationRuleFactory(IOperatorAwareCanConvertValueJudge operatorAwareCanConvertValueJudge)
        {
            _operatorAwareCanConvertValueJudge = operatorAwareCanConvertValueJudge;
        }
        
        /// <summary>
        /// This returns a lazily built rule sequence for the expression's concrete kind, and
        /// enumerating it again creates new rule instances.
        /// </summary>
        public IEnumerable<IValidationRule> GetRules(
            IFilterClauseExpression expression,
            IValidationContext validationContext,
            IPipelineTableSchema schema,
            IParameterResolver parameterResolver)
        {
            return expression.Match(
                column => Rules(column, validationContext, schema),
                literal => Rules(literal, validationContext, schema),
                parameter => Rules(parameter, validationContext, schema, parameterResolver));
        }

        /// <summary>
        /// This overload is static because it uses no factory state. Column values get the most
        /// checks: type compatibility and sameness against the schema, that a column is set, that
        /// it exists, and an in-operator check that receives only the context.
        /// </summary>
        private static IEnumerable<IValidationRule> Rules(
            FilterColumnClauseExpression expression,
            IValidationContext validationContext,
            IPipelineTableSchema schema)
        {
            yield return new FilterClauseValueColumnDataTypeValidationRule(validationContext, expression, schema, new CompatibleDataTypesForFilterJudge());
            yield return new FilterClauseValueColumnDataTypeSameValidationRule(validationContext, expression, schema, new CompatibleDataTypesForFilterJudge());
            yield return new FilterClauseValueHasColumnValidationRule(validationContext, expression);
            yield return new FilterClauseValueColumnExistsValidationRule(validationContext, expression, schema);
            yield return new FilterClauseValueColumnInOperatorValidationRule(validationContext);
        }

        private IEnumerable<IValidationRule> Rules(
            FilterLiteralClauseExpression expression,
            IValidationContext validationContext,
            IPipelineTableSchema schema)
        {
            // Literal and parameter values both start with a check that a value exists, before
            // their data-type check.
            yield return new FilterClauseValueExistsValidationRule(validationContext);
            yield return new FilterClauseValueLiteralDataTypeValidationRule(validationContext, expression, schema, _operatorAwareCanConvertValueJudge);
        }

        private IEnumerable<IValidationRule> Rules(
            FilterParameterClauseExpression expression,
            IValidationContext validationContext,
            IPipelineTableSchema schema,
            IParameterResolver parameterResolver)
        {
            yield return new FilterClauseValueExistsValidationRule(validationContext);
            // The parameter resolver goes to both the parameter data-type rule and the parameter
            // existence rule.
            yield return new FilterClauseValueParameterDataTypeValidationRule(validationContext, expression, schema, parameterResolver, _operatorAwareCanConvertValueJudge);
            yield return new FilterClauseValueParameterExistsValidationRule(validationContext, expression, parameterResolver);
        }
    }
}

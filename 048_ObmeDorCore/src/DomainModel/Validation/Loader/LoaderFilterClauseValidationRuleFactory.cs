/*
 * Builds the validation rules for one loader filter clause expression by handing it to Match with
 * one handler for each kind: column, literal or parameter. Each kind first yields a fixed set of
 * built-in rules that receive the factory's context. Schema-specific rules from the matching
 * abstract hook, which subclasses implement, follow them. Because the methods are iterators, no
 * rule is constructed until the sequence is enumerated. Each enumeration creates fresh rule
 * instances.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    internal abstract class LoaderFilterClauseValidationRuleFactory
    {
        private readonly IParameterResolver _parameterResolver;
        protected readonly IValidationContext ValidationContext;

        protected LoaderFilterClauseValidationRuleFactory(IValidationContext validationContext, IParameterResolver parameterResolver)
        {
            _parameterResolver = parameterResolver;
            ValidationContext = validationContext;
        }

        public IEnumerable<IValidationRule> GetRules(ILoaderClauseExpression expression)
        {
            return expression.Match(
                column => Rules(column),
                literal => Rules(literal),
                parameter => Rules(parameter)
            );
        }

        private IEnumerable<IValidationRule> Rules(LiteralLoaderClauseExpression expression)
        {
            // Literal and parameter expressions both get the value-exists rule. Only the parameter
            // branch adds a check that goes through the resolver, which is why the resolver is
            // kept as a field.
            yield return new LoaderClauseValueExistsValidationRule(ValidationContext, expression);
            foreach (var rule in GetLiteralSchemaRules(expression))
            {
                yield return rule;
            }
        }

        private IEnumerable<IValidationRule> Rules(ColumnLoaderClauseExpression expression)
        {
            // Column expressions get the rule for the value column and the rule for two source
            // columns compared with the IN operator. Neither rule needs the resolver.
            yield return new LoaderClauseHasValueColumnValidationRule(ValidationContext, expression);
            yield return new TwoSourceColumnsAreComparedUsingInOperatorClauseExpressionValidationRule(ValidationContext);
            foreach (var rule in GetColumnSchemaRules(expression))
            {
                yield return rule;
            }
        }

        private IEnumerable<IValidationRule> Rules(ParameterLoaderClauseExpression expression)
        {
            yield return new LoaderClauseValueExistsValidationRule(ValidationContext, expression);
            yield return new LoaderClauseValueParameterExistsValidationRule(ValidationContext, expression, _parameterResolver);
            foreach (var rule in GetParameterSchemaRules(expression))
            {
                yield return rule;
            }
        }

        protected abstract IEnumerable<IValidationRule> GetColumnSchemaRules(ColumnLoaderClauseExpression expression);
        protected abstract IEnumerable<IValidationRule> GetLiteralSchemaRules(LiteralLoaderClauseExpression expression);
        protected abstract IEnumerable<IValidationRule> GetParameterSchemaRules(ParameterLoaderClauseExpression expression);
    }
}

/*
 * Produces the validation rules for a single filter clause. Three rules check the clause's column
 * and operator, and when the clause has a value expression, every rule the expression factory
 * returns for it follows. The context is copied with the clause attached so each rule can read it.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Validation.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
	internal class StepFilterClauseRuleSet
	{
		private StepFilterClauseExpressionValidationRuleFactory _expressionRuleFactory;
		public StepFilterClauseRuleSet(StepFilterClauseExpressionValidationRuleFactory expressionRuleFactory)
		{
			_expressionRuleFactory = expressionRuleFactory;
		}

		public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, Clause clause, IParameterResolver parameterResolver, IPipelineTableSchema preTransformSchema)
		{
			validationContext = validationContext with { FilterClause = clause };

			yield return new FilterClauseHasColumnExpressionValidationRule(validationContext);
			yield return new FilterClauseColumnExistsValidationRule(validationContext, preTransformSchema);
			yield return new FilterClauseStringOperatorValidationRule(validationContext, preTransformSchema);

			// A clause without a value expression yields only the three column and operator rules.
			if (clause.ValueExpression != null)
			{
				foreach (IValidationRule valueRule in _expressionRuleFactory.GetRules(clause.ValueExpression, validationContext, preTransformSchema, parameterResolver))
				{
					yield return valueRule;
				}
			}
		}
	}
}

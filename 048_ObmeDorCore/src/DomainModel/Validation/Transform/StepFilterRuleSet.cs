/*
 * Turns a step filter into rules by asking the clause rule set for each clause of the root group
 * and joining the results in clause order.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
	internal class StepFilterRuleSet
	{
		private StepFilterClauseRuleSet _stepFilterClauseRuleSet;
		public StepFilterRuleSet(StepFilterClauseRuleSet stepFilterClauseRuleSet)
		{
			_stepFilterClauseRuleSet = stepFilterClauseRuleSet;
		}

		public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, FilterSettings filterSettings, IParameterResolver parameterResolver, IPipelineTableSchema preTransformSchema)
		{
			// The root group must implement IMutableFilterNode<Clause>, otherwise the cast throws
			// InvalidCastException. SelectMany defers the per-clause work until enumeration, and a
			// group with no clauses gives no rules.
			return ((IMutableFilterNode<Clause>)filterSettings.RootClauseGroup).Clauses().SelectMany(c => _stepFilterClauseRuleSet.GetRules(validationContext, c, parameterResolver, preTransformSchema));
		}
	}
}

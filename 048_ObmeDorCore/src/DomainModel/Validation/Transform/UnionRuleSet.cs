/*
 * Builds the rules for a union step: two rules on the union pipeline itself, then rules for each
 * column mapping. Each mapping is sent by its variant to one of three injected rule sets (both
 * sides mapped, host side only or union side only). Their results are joined lazily in mapping
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
	internal class UnionRuleSet
	{
		private UnionMappingRuleSet _unionMappingRuleSet;
		private BothSideUnionMappingRuleSet _bothSideUnionMappingRuleSet;
		private UnionSideOnlyUnionMappingRuleSet _unionSideOnlyUnionMappingRuleSet;
		public UnionRuleSet(UnionMappingRuleSet unionMappingRuleSet, BothSideUnionMappingRuleSet bothSideUnionMappingRuleSet, UnionSideOnlyUnionMappingRuleSet unionSideOnlyUnionMappingRuleSet)
		{
			_unionMappingRuleSet = unionMappingRuleSet;
			_bothSideUnionMappingRuleSet = bothSideUnionMappingRuleSet;
			_unionSideOnlyUnionMappingRuleSet = unionSideOnlyUnionMappingRuleSet;
		}

		public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IHydratedUnionSettings settings)
		{
			yield return new EmptyUnionPipelineValidationRule(validationContext, settings);
			yield return new UnionPipelineExistsValidationRule(validationContext, settings);

			foreach (IValidationRule mappingRule in UnionMappingRules(validationContext, settings))
			{
				yield return mappingRule;
			}
		}

		private IEnumerable<IValidationRule> UnionMappingRules(ValidationContext validationContext, IHydratedUnionSettings settings)
		{
			// Flattens the per-mapping rule sequences, so an empty column settings list leaves
			// only the two pipeline rules.
			return settings.ColumnSettings.SelectMany(m => UnionMappingRules(m, validationContext, settings));
		}

		private IEnumerable<IValidationRule> UnionMappingRules(IUnionMapping mapping, ValidationContext validationContext, IHydratedUnionSettings settings)
		{
			// Host-side-only mappings go to the general union mapping rule set, and the other two
			// variants each have a dedicated one.
			return mapping.Match(
				bothSideUnionMapping => _bothSideUnionMappingRuleSet.GetRules(validationContext, settings, bothSideUnionMapping),
				hostSideOnlyUnionMapping => _unionMappingRuleSet.GetRules(validationContext, settings, hostSideOnlyUnionMapping),
				unionSideOnlyUnionMapping => _unionSideOnlyUnionMappingRuleSet.GetRules(validationContext, settings, unionSideOnlyUnionMapping));
		}
	}
}

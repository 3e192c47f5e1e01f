/*
 * Builds the rule list for an aggregate step. The step-level grouping rule comes first, then the
 * per-column rules from AggregationSettingsRuleSet for each column setting, in column order.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class AggregationRuleSet
{
	private readonly AggregationSettingsRuleSet _aggregationSettingsRuleSet;

	public AggregationRuleSet(AggregationSettingsRuleSet aggregationSettingsRuleSet) =>
		_aggregationSettingsRuleSet = aggregationSettingsRuleSet;

	public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, AggregateSettings settings)
	{
		yield return new AggregateStepHasGroupingsValidationRule(validationContext, settings);

		// This runs only once enumeration passes the first rule. Step! requires a step in the
		// context, and the single schema read is shared by every column rule.
		var stepSchema = validationContext.Step!.GetSchema();
		foreach (var validationRule in settings.ColumnSettings.SelectMany(s => ColumnRules(validationContext, s, stepSchema)))
		{
			yield return validationRule;
		}
	}

	IEnumerable<IValidationRule> ColumnRules(ValidationContext validationContext, AggregationColumnSettings settings, IPipelineTableSchema stepSchema) =>
		_aggregationSettingsRuleSet.GetRules(validationContext, settings, stepSchema);
}

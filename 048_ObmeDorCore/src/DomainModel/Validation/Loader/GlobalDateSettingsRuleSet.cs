/*
 * Produces the rules for the global date filter: none when it is disabled, otherwise three rules
 * over the same optional start and end dates, checking chronological order, a supported range and
 * a non-empty range.
 */
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

[SingleInstance]
public class GlobalDateSettingsRuleSet
{
	public IEnumerable<IValidationRule> GetRules(
		IValidationContext validationContext,
		GlobalDateFilterSettings globalDateFilterSettings)
	{
		// Disabled settings yield an empty sequence, so their dates are never checked.
		if (!globalDateFilterSettings.Enabled)
			yield break;
		yield return new ChronologicalOptionalDateRangeValidationRule(
			validationContext,
			globalDateFilterSettings.StartDate,
			globalDateFilterSettings.EndDate);
		yield return new SupportedOptionalDateRangeValidationRule(
			validationContext,
			globalDateFilterSettings.StartDate,
			globalDateFilterSettings.EndDate);
		yield return new GlobalDateFilterRequiresNonEmptyDateRange(
			validationContext,
			globalDateFilterSettings.StartDate,
			globalDateFilterSettings.EndDate);
	}
}

/*
 * Builds the rules for a loader that generates dates from date settings. Range, format and
 * calendar-count checks come first, then the rules for each calendar, then the global date filter
 * rules. It is registered as a single instance under its interface, which LoaderRuleSet depends
 * on.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

[SingleInstance(As = new[] { typeof(IFromDateSettingsLoaderRuleSet) })]
public class FromDateSettingsLoaderRuleSet : IFromDateSettingsLoaderRuleSet
{
    private readonly CalendarRuleSet _calendarRuleSet;
    private readonly GlobalDateSettingsRuleSet _globalDateSettingsRuleSet;

    public FromDateSettingsLoaderRuleSet(
        CalendarRuleSet calendarRuleSet,
        GlobalDateSettingsRuleSet globalDateSettingsRuleSet)
    {
        _calendarRuleSet = calendarRuleSet;
        _globalDateSettingsRuleSet = globalDateSettingsRuleSet;
    }

    public IEnumerable<IValidationRule> GetRules(
        ValidationContext validationContext,
        IFromDateSettingsLoader loader)
    {
        yield return new ChronologicalDateRangeValidationRule(
            validationContext, loader.DateSettings);

        yield return new SupportedDateRangeValidationRule(
            validationContext, loader.DateSettings);

        yield return new DateFormatValidationRule(
            validationContext, loader.DateSettings);

        // Only a warning, so empty calendar lists do not block; with none, CalendarRules below
        // yields nothing.
        yield return new HasCalendarsValidationRule(
            validationContext, loader.DateSettings);

        foreach (var rule in CalendarRules(validationContext, loader))
        {
            yield return rule;
        }

        foreach (var rule in _globalDateSettingsRuleSet.GetRules(
            validationContext, loader.GlobalDateFilterSettings))
        {
            yield return rule;
        }
    }

    private IEnumerable<IValidationRule> CalendarRules(ValidationContext validationContext, IFromDateSettingsLoader loader)
    {
        // Each calendar is checked against the full list. A duplicate name is therefore reported
        // once per copy: two calendars named "Retail" give two failing duplicate-name rules.
        return loader.DateSettings.CalendarHierarchies
            .SelectMany(calendar => _calendarRuleSet.GetRules(validationContext, calendar, loader.DateSettings.CalendarHierarchies));
    }
}

/*
 * Replaces the week pattern of one fiscal calendar hierarchy, found by CalendarId, inside the
 * validation runner, and on revert writes back the pattern that Execute captured.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class ChangeFiscalCalendarWeekPatternCommand
    : ICommand
{
    private readonly IDateSettingsProvider _dateSettingsProvider;
    private readonly IValidationRunner _validationRunner;
    private WeekPattern _previousWeekPattern;

    public ChangeFiscalCalendarWeekPatternCommand(
        IDateSettingsProvider dateSettingsProvider,
        IValidationRunner validationRunner)
    {
        _dateSettingsProvider = dateSettingsProvider;
        _validationRunner = validationRunner;
    }

    public required Guid CalendarId { get; set; }
    public required WeekPattern WeekPattern { get; set; }

    public void Execute() =>
        _validationRunner.RunAndValidate(() =>
        {
            // Captured before the assignment; Revert depends on it, so a Revert with no prior
            // Execute writes the default WeekPattern value.
            _previousWeekPattern = FiscalCalendarHierarchy.WeekPattern;
            FiscalCalendarHierarchy.WeekPattern = WeekPattern;
        });

    public void Revert() =>
        _validationRunner.RunAndValidate(() =>
        {
            FiscalCalendarHierarchy.WeekPattern = _previousWeekPattern;
        });

    /// <summary>
    /// Single throws if no hierarchy or more than one has CalendarId, and the cast throws for a
    /// hierarchy of another type.
    /// </summary>
    private FiscalCalendarHierarchy FiscalCalendarHierarchy =>
        (FiscalCalendarHierarchy)_dateSettingsProvider
            .DateSettings.CalendarHierarchies.Single(h => h.Id == CalendarId);
}

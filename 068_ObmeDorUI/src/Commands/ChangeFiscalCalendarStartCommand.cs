/*
 * Sets the start day and month of one fiscal calendar hierarchy, chosen by CalendarId from the
 * date settings, and restores the earlier pair on revert. Execute and Revert both run their writes
 * through the validation runner. Execute saves the old pair before writing the new one, so Revert
 * only restores real values after an Execute.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class ChangeFiscalCalendarStartCommand : ICommand
{
    private readonly IDateSettingsProvider _dateSettingsProvider;
    private readonly IValidationRunner _validationRunner;

    /// <summary>
    /// Hold the pair seen by the last Execute; before any Execute both are 0.
    /// </summary>
    private int _previousCalendarStartDay;
    private int _previousCalendarStartMonth;

    public ChangeFiscalCalendarStartCommand(
        IDateSettingsProvider dateSettingsProvider,
        IValidationRunner validationRunner)
    {
        _dateSettingsProvider = dateSettingsProvider;
        _validationRunner = validationRunner;
    }

    public required Guid CalendarId { get; set; }
    public required int CalendarStartDay { get; set; }
    public required int CalendarStartMonth { get; set; }

    public void Execute() => _validationRunner.RunAndValidate(() =>
    {
        _previousCalendarStartDay = FiscalCalendarHierarchy.CalendarStartDay;
        _previousCalendarStartMonth = FiscalCalendarHierarchy.CalendarStartMonth;
        SetCalendarStart(CalendarStartDay, CalendarStartMonth);
    });

    public void Revert() => _validationRunner.RunAndValidate(() =>
    {
        SetCalendarStart(_previousCalendarStartDay, _previousCalendarStartMonth);
    });

    private void SetCalendarStart(int calendarStartDay, int calendarStartMonth)
    {
        FiscalCalendarHierarchy.CalendarStartDay = calendarStartDay;
        FiscalCalendarHierarchy.CalendarStartMonth = calendarStartMonth;
    }

    /// <summary>
    /// Single throws unless exactly one hierarchy has CalendarId, and the cast throws if that
    /// hierarchy is not a FiscalCalendarHierarchy; the lookup is repeated on every access.
    /// </summary>
    private FiscalCalendarHierarchy FiscalCalendarHierarchy => (FiscalCalendarHierarchy)_dateSettingsProvider.DateSettings.CalendarHierarchies.Single(h => h.Id == CalendarId);
}

/*
 * Schedule view model: the kind is read-only, while the time zone string can be set.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.ModelProcess
{
    [UsedInTypeScript]
    public interface IProcessScheduleViewModel
    {
        ScheduleKind Kind { get; }

        string TimeZone { get; set; }
    }
}

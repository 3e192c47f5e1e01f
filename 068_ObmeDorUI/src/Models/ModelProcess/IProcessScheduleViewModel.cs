/*
 * Shared contract for schedule wrappers: a fixed kind plus an editable time zone id.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Models.ModelProcess
{
    [UsedInTypeScript]
    public interface IProcessScheduleViewModel
    {
        ScheduleKind Kind { get; }
        string TimeZone { get; set; }
    }

}

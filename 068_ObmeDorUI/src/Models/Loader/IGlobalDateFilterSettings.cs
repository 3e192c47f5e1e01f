/*
 * Global date filter with an enabled flag and string start and end dates.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Loader
{
    [UsedInTypeScript]
    public interface IGlobalDateFilterSettings
    {
        bool Enabled { get; }
        string StartDate { get; }
        string EndDate { get; }
    }
}

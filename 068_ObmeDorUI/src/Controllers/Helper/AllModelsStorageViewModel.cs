/*
 * Defines a positional record holding consumed kilobytes, an optional licensed limit, and breach
 * counts with their limits.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers.Helper
{
    [UsedInTypeScript]
    public record AllModelsStorageViewModel(long AllModelsTotalKb, long? TotalLicensedLimitKb, int BreachingProcessesCount,
        int BreachingProcessesLimit, int BreachingDaysCount, int BreachingDaysLimit);
}

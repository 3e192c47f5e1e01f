/*
 * Combines licence state with remaining trial days to decide usability.
 */
namespace ObmeDor.Core.DataSources;

public record DataSourceLicenseUsage(bool IsLicensed, int TrialPeriodDaysRemaining)
{
    /// <summary>
    /// Example: not licensed with 0 days gives false; with 3 days gives true.
    /// </summary>
    public bool IsLicensedOrInTrialPeriod => IsLicensed || TrialPeriodDaysRemaining > 0;
}

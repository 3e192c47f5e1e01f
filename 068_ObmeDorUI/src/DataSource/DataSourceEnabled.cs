namespace ObmeDor.UI.DataSource;

using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;

/// <summary>
/// Holds static helper methods to calculate whether a data source is enabled.
/// </summary>
public static class DataSourceEnabled
{
    /// <summary>
    /// Returns a bool value representing whether a data source is enabled without requiring a license usage provider.
    /// </summary>
    /// <param name="isLicensedOrInTrialPeriod">Whether the data source is licensed or in its trial period.</param>
    /// <param name="userDisabled">Whether the user has explicitly disabled the data source.</param>
    /// <returns>Bool value representing whether the data source is enabled</returns>
    public static bool IsEnabled(bool isLicensedOrInTrialPeriod, bool userDisabled)
    {
        // Enabled only when licensed or in trial and not turned off by the user; both conditions
        // are required.
        return isLicensedOrInTrialPeriod && !userDisabled;
    }

    /// <summary>
    /// Returns a bool value representing whether a data source is enabled requiring a license usage provider.
    /// </summary>
    /// <remarks>
    /// If <see cref="DataSourceUsageProperties.UserDisabled"/> is <see langword="true"/>, then this method is slightly
    /// more efficient as no license usage provider is used.
    /// </remarks>
    /// <param name="properties">The data source usage properties to check.</param>
    /// <param name="dataSourceLicenseUsageProvider">Data source license usage provider.</param>
    /// <param name="cancellationToken">The default cancellation token.</param>
    /// <returns>Bool value representing whether the data source is enabled</returns>
    public static async ValueTask<bool> IsEnabled(
        DataSourceUsageProperties properties,
        IDataSourceLicenseUsageProvider dataSourceLicenseUsageProvider,
        CancellationToken cancellationToken)
    {
        // Starts from the user's choice so that a user-disabled source returns false without
        // asking the license provider.
        var enabled = !properties.UserDisabled;
        if (enabled)
        {
            var licenseUsage =
                await dataSourceLicenseUsageProvider
                    .GetLicenseUsage(new DataSourcePackageId(properties.PackageId), cancellationToken)
                    .ConfigureAwait(false);
            // The license check decides the result only when the user has not disabled the source.
            enabled = licenseUsage.IsLicensedOrInTrialPeriod;
        }

        return enabled;
    }
}

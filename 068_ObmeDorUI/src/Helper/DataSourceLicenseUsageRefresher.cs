/*
 * Runs as a repeated task once a day and refreshes the stored license usage of every data source
 * package. It gathers each package's data sources across all organizations and notes whether any
 * of them is not user-disabled. It then fetches the license state of all packages in one call. For
 * each package, it runs the calculator and saves the result through the persistence service.
 * Failures are logged per package and counted rather than propagated, and the totals are logged
 * along with the run's timing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using Pelvazo.Logging;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;
using ObmeDor.UI.Resources;
using Pelvazo.Threading;

namespace ObmeDor.UI.Helper
{
    [SingleInstance(As = new[] { typeof(IRepeatedTask) })]
    public class DataSourceLicenseUsageRefresher : IRepeatedTask
    {
        private readonly IInsecureResourceService _resourceService;
        private readonly IOrganizations _organizations;
        private readonly IDataSourceLicenseUsageProvider _dataSourceLicenseUsageProvider;
        private readonly IDataSourceLicenseUsageCalculator _dataSourceLicenseUsageCalculator;
        private readonly IDataSourceLicenseUsagePersistence _dataSourceLicenseUsagePersistence;
        private readonly ILogger _logger;

        public DataSourceLicenseUsageRefresher(
            IInsecureResourceService resourceService,
            IOrganizations organizations,
            IDataSourceLicenseUsageProvider dataSourceLicenseUsageProvider,
            IDataSourceLicenseUsageCalculator dataSourceLicenseUsageCalculator,
            IDataSourceLicenseUsagePersistence dataSourceLicenseUsagePersistence,
            ILogger logger)
        {
            _resourceService = resourceService;
            _organizations = organizations;
            _dataSourceLicenseUsageProvider = dataSourceLicenseUsageProvider;
            _dataSourceLicenseUsageCalculator = dataSourceLicenseUsageCalculator;
            _dataSourceLicenseUsagePersistence = dataSourceLicenseUsagePersistence;
            _logger = logger;
        }
        public Task Run(CancellationToken cancellationToken)
        {
            return RefreshAll(cancellationToken);
        }

        private async Task RefreshAll(CancellationToken cancellationToken)
        {
            var refreshed = 0;
            var failed = 0;
            // The lambda captures the refreshed and failed counters as closure variables, so
            // whenever it runs it reads their current values, not the zeros they had at this
            // point.
            using (_logger.WithTiming(l => l.Information("Refreshing all data source license usage: {Refreshed} refreshed, {Failed} failed", refreshed, failed)))
            {
                // Every package found is included, even when all its data sources are disabled.
                // Those packages map to false and still get a refresh.
                var packages = DataSourcePackagesWithEnabledDataSource();

                var licenseUsage = await _dataSourceLicenseUsageProvider.GetAllLicenseUsageAsync(cancellationToken)
                                                                        .ConfigureAwait(false);

                foreach (var p in packages)
                {
                    // A package missing from the provider's result is counted as failed and is
                    // neither calculated nor saved.
                    if (licenseUsage.TryGetValue(p.Key, out var license) && TryRefresh(p.Key, p.Value, license.IsLicensed, cancellationToken))
                    {
                        refreshed++;
                    }
                    else
                    {
                        failed++;
                    }
                }
            }
        }

        private Dictionary<DataSourcePackageId, bool> DataSourcePackagesWithEnabledDataSource()
        {
            var packagesWithDisabledState = _organizations.AllOrganizations
                                                          .SelectMany(o => _resourceService.SearchAllResourceProperties(o.TypedId, new CachedResourceTypeFilter<DataSourceResource>()))
                                                          .Select(rp => (DataSourceResourceProperties) rp.ExtendedProperties.Value);

            // Groups data sources by package id with a value of "not user-disabled", then reduces
            // each group with Any. For example, two sources in one package, one disabled and one
            // enabled, give true. Only an all-disabled group gives false.
            return packagesWithDisabledState.GroupBy(ds => new DataSourcePackageId(ds.PackageId), ds => !ds.UserDisabled).ToDictionary(p => p.Key, p => p.Any(b => b));
        }

        private bool TryRefresh(DataSourcePackageId packageId, bool anyEnabledDataSource, bool isLicensed, CancellationToken cancellationToken)
        {
            try
            {
                // The cancellation exception is thrown inside the try, so the catch below logs and
                // counts it like any other failure. Once the token is cancelled, each remaining
                // package is counted as failed and the loop keeps going to the end.
                cancellationToken.ThrowIfCancellationRequested();
                var usage = _dataSourceLicenseUsageCalculator.Calculate(packageId, anyEnabledDataSource, isLicensed);
                // Saving happens only after a successful calculation. An exception from either
                // step leaves the stored row as it was.
                _dataSourceLicenseUsagePersistence.SaveUsage(packageId, usage);
                return true;
            }
            catch (Exception ex)
            {
                _logger.Warning(ex, "Failed to refresh data source license usage for data source package id: {DataSourcePackageId}", packageId);
                return false;
            }
        }

        // The scheduler reads this value to repeat the refresh every day, and the calculator's
        // once-per-UTC-day counting depends on this rhythm.
        public TimeSpan Interval => TimeSpan.FromDays(1);
    }
}

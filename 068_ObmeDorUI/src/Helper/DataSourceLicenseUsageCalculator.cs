/*
 * Works out one data source package's unlicensed-usage record for a single refresh run, from
 * whether the package is licensed, whether any of its data sources are enabled, and the record
 * stored so far. The result is only returned: the caller decides whether to save it through the
 * same persistence service whose LoadUsage is read here. The calendar date of the injected clock's
 * UTC time drives the day counting.
 */
using ObmeDor.Core.DataSources;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.Sql;
using ObmeDor.Core.Source;
using Pelvazo.Time;

namespace ObmeDor.UI.Helper
{
    [SingleInstance(As = new[] { typeof(IDataSourceLicenseUsageCalculator) })]
    public class DataSourceLicenseUsageCalculator : IDataSourceLicenseUsageCalculator
    {
        private readonly IDataSourceLicenseUsagePersistence _dataSourceLicenseUsagePersistence;
        private readonly IClock _clock;

        public DataSourceLicenseUsageCalculator(
            IDataSourceLicenseUsagePersistence dataSourceLicenseUsagePersistence,
            IClock clock)
        {
            _dataSourceLicenseUsagePersistence = dataSourceLicenseUsagePersistence;
            _clock = clock;
        }

        /// <inheritdoc />
        public DataSourceLicenseStatistics Calculate(DataSourcePackageId dataSourcePackageId, bool hasEnabledDataSource, bool isLicensed)
        {
            // A licensed package gets a new record with zero days and no unlicensed date, so once
            // the caller saves it, the stored count is back to zero.
            if (isLicensed)
            {
                return new DataSourceLicenseStatistics
                {
                    PackageId = dataSourcePackageId,
                    UnlicensedDays = 0,
                    LastChecked = _clock.UtcNow,
                    LastUnlicensedDate = null
                };
            }

            // Null means no row is stored yet for this package, which is handled by the new-record
            // branch at the end.
            var existing = _dataSourceLicenseUsagePersistence.LoadUsage(dataSourcePackageId);

            if (existing is not null)
            {
                existing.LastChecked = _clock.UtcNow;
                
                // Without an enabled data source only LastChecked moves, so the day count stays
                // frozen until a source is enabled again.
                if (hasEnabledDataSource)
                {
                    if (existing.LastUnlicensedDate is null)
                    {
                        existing.UnlicensedDays = 0;
                        existing.LastUnlicensedDate = _clock.UtcNow.Date;
                    }
                    else if (existing.LastUnlicensedDate.Value.Date < _clock.UtcNow.Date)
                    {
                        // The count rises by at most one per call, however long the gap: if the
                        // stored date is 3 days ago and the count is 5, the count becomes 6 and
                        // the date becomes today. A second call on the same UTC day matches
                        // neither branch and changes nothing.
                        existing.UnlicensedDays++;
                        existing.LastUnlicensedDate = _clock.UtcNow.Date;
                    }
                }

                return existing;
            }

            // On first sight the count starts at 0, and today's date is stamped only when a data
            // source is enabled.
            return new DataSourceLicenseStatistics
            {
                PackageId = dataSourcePackageId,
                UnlicensedDays = 0,
                LastChecked = _clock.UtcNow,
                LastUnlicensedDate = hasEnabledDataSource ? _clock.UtcNow.Date : null
            };
        }
    }
}

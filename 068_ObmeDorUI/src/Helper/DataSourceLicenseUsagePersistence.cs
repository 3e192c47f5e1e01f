/*
 * Reads and writes one data source package's license usage record in a SQL table through
 * connections from the injected connector. Each call opens its own context and disposes it before
 * returning, so no connection outlives a call. LoadUsage returns null when no row is found.
 * SaveUsage writes the whole record in one statement.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.Sql;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Helper
{
    [SingleInstance(As = new[] { typeof(IDataSourceLicenseUsagePersistence) })]
    public class DataSourceLicenseUsagePersistence : IDataSourceLicenseUsagePersistence
    {
        // One row per package in the portal database (dbo.DataSourceLicenseUsage, upgrade script 0003);
        // values go in as command parameters.
        private const string SelectSql = "SELECT [UnlicensedDays], [LastChecked], [LastUnlicensedDate] FROM [dbo].[DataSourceLicenseUsage] WHERE [PackageId] = {0}";
        // Works as an upsert. The UPDATE runs first, and the INSERT runs only when @@ROWCOUNT
        // shows that no row matched. Placeholder {0} is the package id and {1} to {3} are the
        // three values, in the argument order used by SaveUsage.
        private const string SaveSql = "UPDATE [dbo].[DataSourceLicenseUsage] SET [UnlicensedDays] = {1}, [LastChecked] = {2}, [LastUnlicensedDate] = {3} WHERE [PackageId] = {0}; " +
                                       "IF @@ROWCOUNT = 0 INSERT INTO [dbo].[DataSourceLicenseUsage] ([PackageId], [UnlicensedDays], [LastChecked], [LastUnlicensedDate]) VALUES ({0}, {1}, {2}, {3})";

        private readonly ZentaRelConnector _zentaRelConnector;

        public DataSourceLicenseUsagePersistence(ZentaRelConnector zentaRelConnector)
        {
            _zentaRelConnector = zentaRelConnector;
        }

        public DataSourceLicenseStatistics LoadUsage(DataSourcePackageId dataSourcePackageId)
        {
            using var context = _zentaRelConnector.FetchContext();
            // Only the first row is used, and an empty result becomes a null return value.
            var row = context.ExecuteQuery<Row>(SelectSql, dataSourcePackageId.Value).FirstOrDefault();
            return row == null
                ? null
                : new DataSourceLicenseStatistics
                {
                    PackageId = dataSourcePackageId,
                    UnlicensedDays = row.UnlicensedDays,
                    LastChecked = row.LastChecked,
                    LastUnlicensedDate = row.LastUnlicensedDate
                };
        }

        public void SaveUsage(DataSourcePackageId packageId, DataSourceLicenseStatistics usage)
        {
            using var context = _zentaRelConnector.FetchContext();
            // The key comes from the packageId argument, not from usage.PackageId, so the caller
            // must pass matching values.
            context.ExecuteCommand(SaveSql, packageId.Value, usage.UnlicensedDays, usage.LastChecked, usage.LastUnlicensedDate);
        }

        // Holds the result columns of SelectSql. LastUnlicensedDate is nullable so that a NULL
        // column can map to it.
        private sealed class Row
        {
            public int UnlicensedDays { get; set; }
            public DateTime LastChecked { get; set; }
            public DateTime? LastUnlicensedDate { get; set; }
        }
    }
}

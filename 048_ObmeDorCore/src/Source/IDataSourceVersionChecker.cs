/*
 * Checks a setting collection against a data source package id and reports whether the settings
 * count as from the future.
 */
using System.Threading;
using GarmeFen.Core;
using ObmeDor.DataSource;

namespace ObmeDor.Core.Source;

public interface IDataSourceVersionChecker
{
    bool IsSettingsFromFuture(IDataSourceSettingCollection dataSourceSettings, DataSourcePackageId packageId, CancellationToken cancellationToken);
}

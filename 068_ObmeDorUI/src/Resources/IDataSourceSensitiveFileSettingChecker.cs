/*
 * Asynchronously checks whether a data source package has a sensitive file setting.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Resources;

public interface IDataSourceSensitiveFileSettingChecker
{
    Task<bool> HasSensitiveFileSetting(DataSourcePackageId dataSourcePackageId, CancellationToken cancellationToken);
}

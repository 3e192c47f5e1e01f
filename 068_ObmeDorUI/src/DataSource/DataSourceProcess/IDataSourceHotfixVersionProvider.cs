/*
 * Records hotfixes per package as a System.Version and reports the allowed hotfix as a NuGet
 * SemanticVersion.
 */
using NuGet;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.DataSourceProcess;

public interface IDataSourceHotfixVersionProvider
{
    SemanticVersion GetAllowedHotfixVersion(DataSourcePackageId dataSourcePackageId);

    void AddHotfix(DataSourcePackageId packageId, Version version);
}

/*
 * Declares a synchronous yes/no check of whether one setting key's dependencies are valid for a
 * configured data source.
 */
using System.Threading;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata;

public interface IDataSourceSettingDependenciesValidJudge{
    bool AreDependenciesValid(string settingKey, IConfiguredDataSource dataSource, CancellationToken cancellationToken);
}

/*
 * Exposes a data source process's own version and its API and host API versions.
 */
using NuGet;

namespace ObmeDor.UI.DataSource.DataSourceProcess;

public interface IDataSourceProcess
{
    SemanticVersion Version { get; }
    SemanticVersion DataSourceApiVersion { get; }
    SemanticVersion DataSourceHostApiVersion { get; }
}

/*
 * Starts a data source process with a UI culture, a realm id and a process id, and returns an
 * IAsyncDisposable that the caller owns.
 */
using System.Globalization;

namespace ObmeDor.UI.DataSource.DataSourceProcess;

public interface IDataSourceProcessCreator
{
    Task<IAsyncDisposable> StartProcess(IDataSourceProcessConnectionInfo connectionInfo, CultureInfo processUICulture, Guid dataSourceRealmId, Guid dataSourceProcessId, CancellationToken cancellationToken);
}

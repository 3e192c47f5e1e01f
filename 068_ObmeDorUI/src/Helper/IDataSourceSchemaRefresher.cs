/*
 * Declares an asynchronous, cancellable schema refresh for a configured data source that reports
 * its outcome as an ActionResult.
 */
using System.Threading.Tasks;
using ObmeDor.Core.Actions;
using ObmeDor.Core.Source;
using System.Threading;

namespace ObmeDor.UI.Helper;

public interface IDataSourceSchemaRefresher{
    Task<ActionResult> RefreshSchema(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
}

using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.Actions;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Helper;

/// <summary>
/// Refreshes a data source's schema through its table-refresh job: a data source error the job keeps is reported as a
/// failed result with the source's message; any other error propagates.
/// </summary>
public class DataSourceSchemaRefresher : IDataSourceSchemaRefresher
{
    private readonly IRefreshDataSourceTablesJobFactory refreshDataSourceTablesJobFactory;
    private readonly ILogger logger;

    public DataSourceSchemaRefresher(IRefreshDataSourceTablesJobFactory refreshDataSourceTablesJobFactory, ILogger logger)
    {
        this.refreshDataSourceTablesJobFactory = refreshDataSourceTablesJobFactory;
        this.logger = logger;
    }

    public async Task<ActionResult> RefreshSchema(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        var job = refreshDataSourceTablesJobFactory.CreateJob(dataSource);
        await job.RunAsync(logger, cancellationToken).ConfigureAwait(false);
        return job.DataSourceException != null
            ? new FailedActionResult(job.DataSourceException.Message)
            : new SuccessfulActionResult(string.Empty);
    }
}

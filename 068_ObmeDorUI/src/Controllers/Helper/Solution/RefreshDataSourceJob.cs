/*
 * Wraps a single data-source table refresh job in an aggregate job with Fail error behaviour. It
 * exposes that child's DataSource and DataSourceException so callers can read the outcome through
 * the wrapper. Both values are read from the child on each access.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Controllers.Helper.Solution;

public class RefreshDataSourceJob : AggregateJob
{
    private readonly IRefreshDataSourceTablesJob _refreshDataSourceTablesJob;

    public RefreshDataSourceJob(IRefreshDataSourceTablesJob refreshDataSourceTablesJob)
    {
        _refreshDataSourceTablesJob = refreshDataSourceTablesJob;
    }
    
    public IConfiguredDataSource DataSource => _refreshDataSourceTablesJob.DataSource;
    public DataSourceException DataSourceException => _refreshDataSourceTablesJob.DataSourceException;
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
    protected override IEnumerable<IJob> Children { get { yield return _refreshDataSourceTablesJob; } }
}

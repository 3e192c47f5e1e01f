/*
 * A job tied to one configured data source that exposes a recorded data source exception, or null.
 */
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;
namespace ObmeDor.Core.Source;

public interface IRefreshDataSourceTablesJob : IJob
{
    DataSourceException? DataSourceException { get; }
    IConfiguredDataSource DataSource { get; }
}

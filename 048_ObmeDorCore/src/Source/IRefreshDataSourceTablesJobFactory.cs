/*
 * Creates a refresh-tables job for one configured data source.
 */
namespace ObmeDor.Core.Source;

public interface IRefreshDataSourceTablesJobFactory
{
    IRefreshDataSourceTablesJob CreateJob(IConfiguredDataSource dataSource);
}

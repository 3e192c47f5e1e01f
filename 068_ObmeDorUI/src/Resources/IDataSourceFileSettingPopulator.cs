/*
 * Asynchronously populates file settings for a data source within a solution, with cancellation.
 */
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources;

public interface IDataSourceFileSettingPopulator
{
    Task PopulateAsync(SolutionResource solution, DataSourceResource dataSourceResource, CancellationToken cancellationToken);
}

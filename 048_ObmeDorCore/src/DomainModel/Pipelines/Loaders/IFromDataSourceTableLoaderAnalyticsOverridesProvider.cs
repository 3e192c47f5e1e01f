/*
 * Asynchronously computes analytics overrides for a table-based source loader.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Source;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataSourceTableLoaderAnalyticsOverridesProvider
{
    /// <summary>
    /// Returns a task that callers await, and the token can cancel the work.
    /// </summary>
    public Task<AnalyticsOverrides> GetAnalyticsOverrides(IFromDataSourceTableLoader loader, CancellationToken cancellationToken);
}

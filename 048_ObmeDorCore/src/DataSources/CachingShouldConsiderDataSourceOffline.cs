/*
 * Wraps another offline check and remembers its answer per data source id. It stores the task
 * rather than the bool, so callers that arrive while a test is still running share that one
 * pending result.
 */
using System.Collections.Concurrent;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
namespace ObmeDor.Core.DataSources;

public class CachingShouldConsiderDataSourceOffline : IShouldConsiderDataSourceOffline
{
    private readonly ConcurrentDictionary<DomainObjectId, Task<bool>> _cache;
    private readonly IShouldConsiderDataSourceOffline inner;

    public CachingShouldConsiderDataSourceOffline(IShouldConsiderDataSourceOffline inner)
    {
        this.inner = inner;
        _cache = new ConcurrentDictionary<DomainObjectId, Task<bool>>();
    }

    public async Task<bool> ConsiderOffline(
        IConfiguredDataSource dataSource,
        CancellationToken cancellationToken)
    {
        try
        {
            // The cached task keeps the cancellation token of the call that created it. Under
            // contention, ConcurrentDictionary may run the factory more than once, though only one
            // task is kept.
            return await _cache.GetOrAdd(dataSource.Id,
                _ => inner.ConsiderOffline(dataSource, cancellationToken)).ConfigureAwait(false);
        }
        catch
        {
            // A faulted or cancelled task is evicted, so the next call retries instead of
            // rethrowing the cached failure.
            _cache.TryRemove(dataSource.Id, out var outdated);
            throw;
        }
    }
}

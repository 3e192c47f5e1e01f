using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.DataSourceProcess;

/// <summary>
/// Wraps another provider so each package id is looked up once and later calls share the same task;
/// a faulted or cancelled lookup is dropped, so the next call for that id looks it up again.
/// </summary>
internal class LazyDataSourcePackageNameProvider : IDataSourcePackageNameProvider
{
    private readonly IDataSourcePackageNameProvider inner;
    private readonly ConcurrentDictionary<DataSourcePackageId, Lazy<Task<DataSourcePackageName>>> _cache;

    public LazyDataSourcePackageNameProvider(IDataSourcePackageNameProvider inner)
    {
        this.inner = inner;
        _cache = new ConcurrentDictionary<DataSourcePackageId, Lazy<Task<DataSourcePackageName>>>();
    }

    public Task<DataSourcePackageName> GetLatest(DataSourcePackageId packageId, CancellationToken cancellationToken)
    {
        // Lazy makes sure only one inner call starts even if two threads race in GetOrAdd, and the
        // token of that first caller is the one used.
        return _cache.GetOrAdd(packageId, (p) => new Lazy<Task<DataSourcePackageName>>(() =>
        {
            var task = inner.GetLatest(p, cancellationToken);
            // A faulted or cancelled lookup leaves the cache, so it is not handed to later callers.
            task.ContinueWith(t => _cache.TryRemove(p, out _), TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously);
            return task;
        })).Value;
    }
}

using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.DataSourceProcess;

/// <summary>
/// Wraps another provider so each package id is looked up at most once; later calls share the same
/// task, including a faulted or cancelled one.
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
        return _cache.GetOrAdd(packageId, (p) => new Lazy<Task<DataSourcePackageName>>(()=>inner.GetLatest(p, cancellationToken))).Value;
    }
}

/*
 * Wraps another source tables reader and caches its two lookups per data source and virtual table,
 * so repeated and concurrent callers share one inner read. Each lookup stores a Lazy task in a
 * concurrent dictionary. The inner read runs under this reader's own cancellation token, and each
 * caller's token only governs its own wait. Dispose cancels the token handed to the inner reads.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;
using Pelvazo.Threading.Tasks;

namespace ObmeDor.UI.DataSource;

public class CachingDataSourceSourceTablesReader : IDataSourceSourceTablesReader, IDisposable
{
    private readonly IDataSourceSourceTablesReader _inner;
    /// <summary>
    /// Passed to the inner reads in place of any caller's token, so one caller cancelling cannot
    /// abort a result that others are waiting on.
    /// </summary>
    private readonly CancellationTokenSource _cancellationTokenSource;

    private readonly ConcurrentDictionary<string, Lazy<Task<IReadOnlyList<SourceTableId>>>> _sourceTableCache;
    private readonly ConcurrentDictionary<string, Lazy<Task<IReadOnlyList<CompanyTableId>>>> _companyTableCache;

    public CachingDataSourceSourceTablesReader(IDataSourceSourceTablesReader inner)
    {
        _inner = inner;
        _cancellationTokenSource = new CancellationTokenSource();

        _sourceTableCache = new ConcurrentDictionary<string, Lazy<Task<IReadOnlyList<SourceTableId>>>>();
        _companyTableCache = new ConcurrentDictionary<string, Lazy<Task<IReadOnlyList<CompanyTableId>>>>();
    }

    public async Task<IEnumerable<SourceTableId>> GetSourceTableIds(
        IConfiguredDataSource dataSource,
        VirtualTableId virtualTableId,
        CancellationToken cancellationToken)
    {
        // The key joins the data source id and the encoded table id with a space. For example, ds1
        // and t9 give "ds1 t9".
        var key = $"{dataSource.Id} {virtualTableId.EncodedId}";

        {
            // Under a race GetOrAdd may build several Lazy wrappers, but only the stored one is
            // evaluated. Lazy's default thread-safe mode then runs the read once per key.
            var task = _sourceTableCache.GetOrAdd(
                key,
                _ => new Lazy<Task<IReadOnlyList<SourceTableId>>>(
                    () => ReadSourceTableIds(dataSource, virtualTableId)
                )
            ).Value;

            // The caller's token goes to SoftCancel rather than to the shared read, which leaves
            // the cached task intact for other callers.
            var result = await task.SoftCancel(cancellationToken).ConfigureAwait(false);

            return result;
        }
    }

    private async Task<IReadOnlyList<SourceTableId>> ReadSourceTableIds(
        IConfiguredDataSource dataSource,
        VirtualTableId virtualTableId)
    {
        // The result is copied into an array, so the cached value is materialized once.
        var result = await _inner
            .GetSourceTableIds(dataSource, virtualTableId, _cancellationTokenSource.Token)
            .Select(r => r.ToArray())
            .ConfigureAwait(false);

        return result;
    }

    public async Task<IEnumerable<CompanyTableId>> GetCompanyTableIds(
        IConfiguredDataSource dataSource,
        VirtualTableId virtualTableId,
        CancellationToken cancellationToken)
    {
        var key = $"{dataSource.Id} {virtualTableId.EncodedId}";

        {
            var task = _companyTableCache.GetOrAdd(
                key,
                _ => new Lazy<Task<IReadOnlyList<CompanyTableId>>>(
                    () => ReadCompanyTableIds(dataSource, virtualTableId)
                )
            ).Value;

            var result = await task.SoftCancel(cancellationToken).ConfigureAwait(false);

            return result;
        }
    }

    private async Task<IReadOnlyList<CompanyTableId>> ReadCompanyTableIds(
        IConfiguredDataSource dataSource,
        VirtualTableId virtualTableId)
    {
        // A null inner result stays null and is cached as such.
        var result = await _inner
            .GetCompanyTableIds(dataSource, virtualTableId, _cancellationTokenSource.Token)
            .Select(r => r?.ToArray())
            .ConfigureAwait(false);

        return result;
    }

    public void Dispose()
    {
        // Cancel must come before Dispose, because cancelling a disposed CancellationTokenSource
        // throws ObjectDisposedException.
        _cancellationTokenSource.Cancel();
        _cancellationTokenSource.Dispose();
    }
}

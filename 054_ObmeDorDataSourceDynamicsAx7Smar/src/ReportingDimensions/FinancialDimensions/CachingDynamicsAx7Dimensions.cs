/*
 * Caches the financial dimension list per data source, so repeated requests for the same source
 * share one read from the dimensions client. Each cache entry is a Lazy wrapping the read task,
 * keyed by data source id. GetDimensions creates or reuses the entry, ReadDimensions fetches and
 * converts the data, and RefreshFinancialDimensions drops the entry so the next call reads again.
 * Reads run under a token owned by this instance, which Dispose cancels.
 */
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.ModelUpdating;
using Pelvazo.Threading.Tasks;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions;

[InstancePerLifetimeScope(As = new[] { typeof(IDynamicsAx7Dimensions), typeof(IDynamicsAxDimensions<DynamicsAx7Dimension>) })]
public class CachingDynamicsAx7Dimensions : IDynamicsAx7Dimensions, IDynamicsAxDimensions<DynamicsAx7Dimension>, IDynamicsAxDimensionsRefresher, IDisposable
{
    private readonly IDynamicsAx7DimensionsClient _client;
    private readonly IDataSourceSettingsCollectionConverter _dataSourceSettingsCollectionConverter;
    private readonly IDynamicsAx7DimensionConverter _dimensionConverter;
    private readonly ICacheInvalidator _cacheInvalidator;
    private readonly CancellationTokenSource _cancellationTokenSource;
    // The cache stores a Lazy rather than the task itself so that each key gets one read. GetOrAdd
    // may call its factory more than once under contention, but only the stored Lazy is ever
    // evaluated. A faulted or cancelled task stays here until its entry is removed.
    private readonly ConcurrentDictionary<DomainObjectId, Lazy<Task<IReadOnlyList<DynamicsAx7Dimension>>>> _cache;

    public CachingDynamicsAx7Dimensions(
        IDynamicsAx7DimensionsClient client,
        IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter,
        IDynamicsAx7DimensionConverter dimensionConverter,
        ICacheInvalidator cacheInvalidator)
    {
        _client = client;
        _dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
        _dimensionConverter = dimensionConverter;
        _cacheInvalidator = cacheInvalidator;
        _cancellationTokenSource = new CancellationTokenSource();
        _cache = new ConcurrentDictionary<DomainObjectId, Lazy<Task<IReadOnlyList<DynamicsAx7Dimension>>>>();
    }

    public Task<IReadOnlyList<DynamicsAx7Dimension>> GetDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        // The caller's token is applied only through SoftCancel to the returned task. The shared
        // read never receives it, so one caller giving up does not cancel a read that others are
        // awaiting.
        return _cache.GetOrAdd(dataSource.Id, _ =>
            new Lazy<Task<IReadOnlyList<DynamicsAx7Dimension>>>(() => ReadDimensions(dataSource))
        ).Value.SoftCancel(cancellationToken);
    }

    private async Task<IReadOnlyList<DynamicsAx7Dimension>> ReadDimensions(IConfiguredDataSource dataSource)
    {
        DataSourceSettingCollection dataSourceSettings = _dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);
        IEnumerable<Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx7Dimension> values = await _client
            .GetDimensions(
                dataSource,
                dataSourceSettings,
                TimeSpan.FromMinutes(60),
                _cancellationTokenSource.Token
            )
            .ConfigureAwait(false);
        return values.Select(_dimensionConverter.FromSerializationModel).ToArray();
    }

    public void RefreshFinancialDimensions(IConfiguredDataSource dataSource)
    {
        _cacheInvalidator.InvalidateGlobalKey(dataSource, "Dimensions");
        // The entry is removed after the global key is invalidated, so the next GetDimensions
        // starts a fresh read. Callers that already hold the old task keep its result.
        _cache.TryRemove(dataSource.Id, out Lazy<Task<IReadOnlyList<DynamicsAx7Dimension>>> _);
    }

    public void Dispose()
    {
        _cancellationTokenSource.Cancel();
        _cancellationTokenSource.Dispose();
    }
}

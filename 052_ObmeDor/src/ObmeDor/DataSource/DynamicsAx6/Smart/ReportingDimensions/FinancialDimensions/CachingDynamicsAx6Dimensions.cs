using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.ModelUpdating;
using Pelvazo.Threading.Tasks;

namespace ObmeDor.DataSource.DynamicsAx6.Smart.ReportingDimensions.FinancialDimensions;

/// <summary>
/// The financial dimensions of an AX 6 data source, read once a data source from the data source
/// process and kept for the lifetime scope, as CachingDynamicsAx7Dimensions does for AX 7.
/// </summary>
[InstancePerLifetimeScope(As = new[] { typeof(IDynamicsAx6Dimensions), typeof(IDynamicsAxDimensions<DynamicsAx6Dimension>) })]
public class CachingDynamicsAx6Dimensions : IDynamicsAx6Dimensions, IDisposable
{
    private readonly IDynamicsAx6DimensionsClient _client;
    private readonly IDataSourceSettingsCollectionConverter _dataSourceSettingsCollectionConverter;
    private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
    private readonly ConcurrentDictionary<DomainObjectId, Lazy<Task<IReadOnlyList<DynamicsAx6Dimension>>>> _cache =
        new ConcurrentDictionary<DomainObjectId, Lazy<Task<IReadOnlyList<DynamicsAx6Dimension>>>>();

    public CachingDynamicsAx6Dimensions(IDynamicsAx6DimensionsClient client, IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter)
    {
        _client = client;
        _dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
    }

    public Task<IReadOnlyList<DynamicsAx6Dimension>> GetDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        return _cache.GetOrAdd(dataSource.Id, _ =>
            new Lazy<Task<IReadOnlyList<DynamicsAx6Dimension>>>(() => ReadDimensions(dataSource))
        ).Value.SoftCancel(cancellationToken);
    }

    /// <summary>
    /// The AX 6 wire dimension carries only its code and name, so the view name is left empty: such
    /// a dimension is never taken for a financial tag or matched to an org hierarchy type by view.
    /// </summary>
    private async Task<IReadOnlyList<DynamicsAx6Dimension>> ReadDimensions(IConfiguredDataSource dataSource)
    {
        var values = await _client
            .GetDimensions(dataSource, _dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings),
                TimeSpan.FromMinutes(60), _cancellationTokenSource.Token)
            .ConfigureAwait(false);
        return values.Select(d => new DynamicsAx6Dimension(new DimensionCode(d.DimensionCode), d.Name, string.Empty)).ToArray();
    }

    public void Dispose()
    {
        _cancellationTokenSource.Cancel();
        _cancellationTokenSource.Dispose();
    }
}

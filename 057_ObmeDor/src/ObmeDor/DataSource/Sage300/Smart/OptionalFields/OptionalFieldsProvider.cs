/*
 * Turns a configured data source and a virtual table id into their serialization models, then asks
 * the Sage 300 optional-fields client for that table's optional field names. The settings and the
 * table id are converted first, so only DTOs go to the client, while the source itself is passed
 * along as the proxy connection info.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.DataSource.Sage300.Smart.Dto;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.Sage300.Smart.OptionalFields;

[InstancePerLifetimeScope(As = [typeof(IOptionalFieldsProvider)])]
public class OptionalFieldsProvider(
    ISage300OptionalFieldsClient dataSourceClient,
    ITableIdConverter tableIdConverter,
    IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter) : IOptionalFieldsProvider
{
    private readonly ISage300OptionalFieldsClient _dataSourceClient = dataSourceClient;
    private readonly ITableIdConverter _tableIdConverter = tableIdConverter;
    private readonly IDataSourceSettingsCollectionConverter _dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;

    public Task<IEnumerable<string>> GetOptionalFields(ObmeDor.Core.Source.IConfiguredDataSource dataSource, VirtualTableId tableId, CancellationToken cancellationToken)
    {
        var dataSourceSettingsDto = _dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);
        var tableIdDto = _tableIdConverter.ToSerializationModel(tableId);

        // The proxy call gets a fixed 60-minute timeout; cancellation still flows through the
        // token.
        return _dataSourceClient.GetOptionalFields(dataSource, tableIdDto, dataSourceSettingsDto, TimeSpan.FromMinutes(60), cancellationToken);
    }
}

/*
 * Forwards an optional-fields request to the Sage 300 proxy through the generic data source
 * client. It hands that client the connection info, the timeout and a lambda that calls
 * GetOptionalFields on an ISage300OptionalFieldsProxy.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Sage300.Api;
using Pelvazo.DataSource.Sage300.Api.Dto;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.Sage300.Smart.OptionalFields;

[InstancePerLifetimeScope(As = [typeof(ISage300OptionalFieldsClient)])]
public class Sage300OptionalFieldsClient(IDataSourceClient client) : ISage300OptionalFieldsClient
{   
    private readonly IDataSourceClient _client = client;

    public Task<IEnumerable<string>> GetOptionalFields(ObmeDor.Core.Source.IDataSourceProxyConnectionInfo dataSource, TableId tableId, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken)
    {
        // The lambda captures the table id and the settings DTO; ct is whatever token Get
        // supplies, which need not be cancellationToken itself.
        return _client.Get<IEnumerable<string>, ISage300OptionalFieldsProxy>(
            dataSource,
            (p, ct) => p.GetOptionalFields(tableId, dataSourceSettingsDto, ct),
            proxyTimeout,
            cancellationToken);
    }
}

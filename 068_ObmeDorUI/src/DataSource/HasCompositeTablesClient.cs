/*
 * Wraps the generic data source client for composite tables. GetSourceTableIds has the client call
 * GetSourceTableIds on a composite-tables proxy for the given table and settings, using the
 * caller's connection info, timeout and cancellation token.
 */
using System;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Api.Proxies;

namespace ObmeDor.UI.DataSource
{
    /// <summary>
    /// Registered with one instance per lifetime scope, exposed only as IHasCompositeTablesClient.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] {typeof(IHasCompositeTablesClient)})]
    public class HasCompositeTablesClient : IHasCompositeTablesClient
    {
        private readonly IDataSourceClient _client;
        
        public HasCompositeTablesClient(IDataSourceClient client)
            :base()
        {
            _client = client;
        }

        public Task<IReadOnlyList<TableId>> GetSourceTableIds(IDataSourceProxyConnectionInfo dataSource,
                                                              TableId tableId,
                                                              DataSourceSettingCollection dataSourceSettingsDto,
                                                              TimeSpan proxyTimeout,
                                                              CancellationToken cancellationToken)
        {
            // The proxy receives the token ct that Get supplies. The client's task is returned as
            // is, without awaiting.
            return 
                _client.Get<IReadOnlyList<TableId>, IHasCompositeTablesProxy>(
                         dataSource,
                         (proxy, ct) => proxy.GetSourceTableIds(tableId,
                                                                dataSourceSettingsDto,
                                                                ct),
                         proxyTimeout,
                         cancellationToken);
        }
    }
}

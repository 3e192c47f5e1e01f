/*
 * Reads descriptions for a set of tables from a data source. It asks IDataSourceClient for an
 * IHasTableDescriptionsProxy and runs ReadTableDescriptions on it with the already converted ids
 * and settings.
 */
#nullable enable
using System;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Api.Proxies;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.UI.DataSource
{
    [InstancePerLifetimeScope(As = new[] {typeof(IHasTableDescriptionsClient)})]
    public class HasTableDescriptionsClient : IHasTableDescriptionsClient
    {
        private IDataSourceClient _client;

        public HasTableDescriptionsClient(IDataSourceClient client)
        {
            _client = client;
        }

        public Task<IReadOnlyList<SourceTableDescription>> ReadTableDescriptions(IDataSourceProxyConnectionInfo dataSource,
            IEnumerable<Pelvazo.DataSourceProcess.Api.Dto.TableId> dtoTableIds,
            DataSourceSettingCollection dataSourceSettingsDto,
            TimeSpan proxyTimeout,
            CancellationToken cancellationToken)
        {
            // Get is given the result type and proxy type explicitly. The lambda uses the ct that
            // Get hands it, while Get itself receives the caller's proxy timeout and token.
            return _client
                .Get<IReadOnlyList<SourceTableDescription>, IHasTableDescriptionsProxy>(dataSource,
                    (proxy, ct) =>
                        proxy.ReadTableDescriptions(dtoTableIds, dataSourceSettingsDto, ct),
                    proxyTimeout,
                    cancellationToken);
        }
    }
}

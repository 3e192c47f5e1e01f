/*
 * Wraps the generic data source client for the source analytics call. GetSourceAnalytics passes
 * the connection info, timeout and cancellation token to the client's Get. It also supplies a
 * delegate that calls GetSourceAnalytics on an analytics proxy with the table, columns and
 * settings.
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
using TableId = Pelvazo.DataSourceProcess.Api.Dto.TableId;
using Pelvazo.DataSourceProcess.Api.Proxies;

namespace ObmeDor.UI.DataSource
{
    /// <summary>
    /// Registered with one instance per lifetime scope, exposed only as IHasAnalyticsClient.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] {typeof(IHasAnalyticsClient)})]
    public class HasAnalyticsClient : IHasAnalyticsClient
    {
        private readonly IDataSourceClient _client;
        
        public HasAnalyticsClient(IDataSourceClient client)
            :base()
        {
            _client = client;
        }

        public Task<SourceAnalytics> GetSourceAnalytics(IDataSourceProxyConnectionInfo dataSource,
                                                                  TableId sourceTable,
                                                                  IReadOnlyList<AnalyticsRequestColumn> columns,
                                                                  DataSourceSettingCollection dataSourceSettingsDto,
                                                                  TimeSpan proxyTimeout,
                                                                  CancellationToken cancellationToken)
        {
            // The delegate forwards its own token, ct, which Get supplies, rather than
            // cancellationToken. The task is returned without awaiting, so faults and cancellation
            // reach the caller directly.
            return 
                _client.Get<SourceAnalytics, IHasAnalyticsProxy>(
                         dataSource,
                         (proxy, ct) => proxy.GetSourceAnalytics(sourceTable,
                                                                 columns,
                                                                 dataSourceSettingsDto,
                                                                 ct),
                         proxyTimeout,
                         cancellationToken);
        }
    }
}

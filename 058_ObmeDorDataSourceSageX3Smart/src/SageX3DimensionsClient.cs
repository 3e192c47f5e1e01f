/*
 * Forwards SageX3 dimension queries to a remote proxy through a shared data source client. Each
 * public method wraps one call on ISageX3DimensionsProxy in a lambda. It passes that lambda to
 * IDataSourceClient.Get, along with the connection info, the proxy timeout and the caller's
 * cancellation token. Get then obtains the proxy and runs the lambda, so the settings collection
 * reaches the proxy only through the lambda's closure.
 */
#nullable enable
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.SageX3.Api.Capabilities;
using Pelvazo.DataSource.SageX3.Api.Dto;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using ApiDto = Pelvazo.DataSource.SageX3.Api.Dto;

namespace ObmeDor.DataSource.SageX3.Smart
{

    /// <summary>
    /// Autofac creates one instance per lifetime scope and exposes it only as
    /// ISageX3DimensionsClient.
    /// </summary>
    [InstancePerLifetimeScope(As = new Type[] { typeof(ISageX3DimensionsClient) })]
    public class SageX3DimensionsClient : ISageX3DimensionsClient
    {
        private IDataSourceClient _dataSourceClient;

        public SageX3DimensionsClient(IDataSourceClient client)
        {
            _dataSourceClient = client;
        }

        public Task<IEnumerable<ApiDto.SageX3Dimension>> GetAvailableDimensions(IDataSourceProxyConnectionInfo dataSource,
            DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken)
        {
            // The proxy call gets the token Get hands to the lambda (ct), not the caller's
            // cancellationToken directly.
            return _dataSourceClient.Get<IEnumerable<ApiDto.SageX3Dimension>, ISageX3DimensionsProxy>(dataSource,
                (p, ct) => p.GetAvailableDimensions(dataSourceSettingsDto, ct), proxyTimeout, cancellationToken);
        }
        public Task<IEnumerable<ApiDto.TableLink>> DimensionTableLinks(
            IDataSourceProxyConnectionInfo dataSource,
            DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken)
        {
            // The lambda follows the same pattern as GetAvailableDimensions but returns the table
            // links between dimensions instead of the dimensions themselves.
            return _dataSourceClient.Get<IEnumerable<ApiDto.TableLink>, ISageX3DimensionsProxy>(dataSource,
                (p, ct) => p.DimensionTableLinks(dataSourceSettingsDto, ct), proxyTimeout, cancellationToken);
        }
    }
}

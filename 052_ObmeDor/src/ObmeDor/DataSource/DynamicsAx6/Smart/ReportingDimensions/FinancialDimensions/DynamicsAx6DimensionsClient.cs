/*
 * Fetches the Dynamics AX 6 dimension list for a data source through a proxy call made by the
 * shared data source client. The class holds no state beyond that client. The attribute registers
 * it with Autofac as one instance per lifetime scope, exposed as IDynamicsAx6DimensionsClient.
 */
using Autofac.AttributeExtensions;

using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsAx.Api.Capabilities;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsAx6.Smart.ReportingDimensions.FinancialDimensions
{
	[InstancePerLifetimeScope(As = new[] { typeof(IDynamicsAx6DimensionsClient) })]
	public class DynamicsAx6DimensionsClient : IDynamicsAx6DimensionsClient
	{
		readonly IDataSourceClient _client;

		public DynamicsAx6DimensionsClient(IDataSourceClient client)
		{
			_client = client;
		}

		[NotNull]
		public Task<IEnumerable<Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx6Dimension>> GetDimensions(
			[NotNull] IDataSourceProxyConnectionInfo dataSource,
			[NotNull] DataSourceSettingCollection dataSourceSettingsDto,
			TimeSpan proxyTimeout,
			CancellationToken cancellationToken)
		{
			// The lambda captures the settings collection, so only the proxy type and the call to
			// make go to the generic client. Connection, timeout and cancellation are also left to
			// that client, and the client supplies the token the lambda passes on.
			return _client.Get<IEnumerable<Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx6Dimension>, IDynamicsAx6DimensionsProxy>(
				dataSource,
				(p, ct) => p.GetDimensions(dataSourceSettingsDto, ct),
				proxyTimeout,
				cancellationToken);
		}
	}
}

/*
 * Fetches the version that the source's proxy reports. The shared data source client runs a lambda
 * against the version proxy, applying the given proxy timeout and cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.DynamicsAx.Api.Capabilities;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx6.Smart.SourceVersion
{
	[InstancePerLifetimeScope(As = new[] {typeof(IDynamicsAx6VersionClient)})]
	public class DynamicsAx6VersionClient : IDynamicsAx6VersionClient
	{
		private readonly IDataSourceClient _client;

		public DynamicsAx6VersionClient(IDataSourceClient client)
		{
			_client = client;
		}

		public Task<Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx6Version> GetVersion(IDataSourceProxyConnectionInfo dataSource, Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken)
		{
			// The settings collection is forwarded unchanged. The proxy call uses the token that
			// the client hands to the lambda.
			return _client.Get(dataSource, (IDynamicsAx6VersionProxy p, CancellationToken ct) => p.GetVersion(dataSourceSettingsDto, ct), proxyTimeout, cancellationToken);
		}
	}
}

/*
 * Fetches the invalid identifier characters as a JSON string through the generic data source
 * client. The proxy interface is given as a type argument. The client calls the lambda with a
 * proxy and a token, and the lambda forwards the captured settings DTO. The data source, timeout
 * and caller token go straight to the client.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsNav.Api.Capabilities;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsNav.Smart
{
	[InstancePerLifetimeScope(As = new[] { typeof(IDynamicsNavInvalidIdentifierCharactersClient) })]
	public class DynamicsNavInvalidIdentifierCharactersClient : IDynamicsNavInvalidIdentifierCharactersClient
	{
		private readonly IDataSourceClient _client;

		public DynamicsNavInvalidIdentifierCharactersClient(IDataSourceClient client)
		{
			_client = client;
		}

		public Task<string> GetInvalidIdentifierCharacters(
			IDataSourceProxyConnectionInfo dataSource, 
			DataSourceSettingCollection dataSourceSettingsDto,
			TimeSpan proxyTimeout, 
			CancellationToken cancellationToken)
		{
			return _client.Get<string, IDynamicsNavInvalidIdentifierCharactersProxy>(
				dataSource,
				(proxy, ct) => proxy.GetInvalidIdentifierCharacters(dataSourceSettingsDto, ct), 
				proxyTimeout,
				cancellationToken);
		}
	}
}

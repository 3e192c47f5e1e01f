using System;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.Core.Source;
using DtoTableCollection = Pelvazo.DataSource.DynamicsAx.Api.Dto.TableCollection;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies.TableCollections
{
	/// <summary>
	/// An remote client interface to call a target system API to get table collection from.
	/// </summary>
	public interface IDynamicsAxTableCollectionsClient
	{
		/// <summary>
		/// Fetches the table collection for one table from the source API through the proxy,
		/// bounded by the proxy timeout and the token.
		/// </summary>
		Task<DtoTableCollection> GetTableCollection(
			IDataSourceProxyConnectionInfo dataSource,
			TableId tableId,
			DataSourceSettingCollection dataSourceSettingsDto,

			TimeSpan proxyTimeout,
			CancellationToken cancellationToken
		);
	}
}

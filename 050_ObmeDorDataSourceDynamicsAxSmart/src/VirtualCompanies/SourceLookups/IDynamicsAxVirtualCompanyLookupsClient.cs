/*
 * Asks the target system, over a proxy connection, for one table's virtual company lookups and
 * returns them as API DTOs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.Core.Source;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies.SourceLookups
{
	public interface IDynamicsAxVirtualCompanyLookupsClient
	{
		/// <summary>
		/// The proxy timeout and the cancellation token are passed separately, and the settings
		/// collection holds the data source settings in DTO form.
		/// </summary>
		Task<IEnumerable<VirtualCompanyLookup>> GetVirtualCompanyLookups(
			IDataSourceProxyConnectionInfo dataSource,
			TableId tableId,
			DataSourceSettingCollection dataSourceSettingsDto,

			TimeSpan proxyTimeout,
			CancellationToken cancellationToken
		);
	}
}

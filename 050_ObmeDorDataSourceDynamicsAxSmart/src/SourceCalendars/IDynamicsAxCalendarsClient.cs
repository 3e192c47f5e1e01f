using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.Source;
using DtoDynamicsAxCalendar = Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAxCalendar;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsAx.Smart.SourceCalendars
{
	/// <summary>
	/// An remote client interface to call a target system API to get calendars from.
	/// </summary>
	public interface IDynamicsAxCalendarsClient
	{
		/// <summary>
		/// Calls the source API through the data source proxy; the proxy timeout is passed
		/// separately from the cancellation token, so each limits the call on its own.
		/// </summary>
		Task<IEnumerable<DtoDynamicsAxCalendar>> GetCalendars(
			IDataSourceProxyConnectionInfo dataSource,
			DataSourceSettingCollection dataSourceSettingsDto,
			
			TimeSpan proxyTimeout,
			CancellationToken cancellationToken
		);
	}
}

/*
 * Sends the calendar request for one data source through the shared data source client to the
 * Dynamics AX calendars proxy. The proxy interface is given as a type argument, and the lambda
 * passed to Get calls GetCalendars on the proxy that Get supplies, with the captured settings and
 * the token Get hands in; the timeout and the caller's token go to Get unchanged. The returned
 * task is passed straight back without awaiting.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsAx.Api.Capabilities;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using DynamicsAxCalendarDto = Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAxCalendar;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsAx.Smart.SourceCalendars;

[InstancePerLifetimeScope(As = new[] { typeof( IDynamicsAxCalendarsClient ) })]
public class DynamicsAxCalendarsClient : IDynamicsAxCalendarsClient
{
    private readonly IDataSourceClient _client;

    public DynamicsAxCalendarsClient(IDataSourceClient client)
    {
        _client = client;
    }

    public Task<IEnumerable<DynamicsAxCalendarDto>> GetCalendars(
        IDataSourceProxyConnectionInfo dataSource,
        DataSourceSettingCollection dataSourceSettingsDto,
        TimeSpan proxyTimeout,
        CancellationToken cancellationToken)
    {
        return _client.Get<IEnumerable<DynamicsAxCalendarDto>, IDynamicsAxCalendarsProxy>(
            dataSource,
            ( p, ct ) => p.GetCalendars( dataSourceSettingsDto, ct ),
            proxyTimeout,
            cancellationToken );
    }
}

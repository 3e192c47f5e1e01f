/*
 * Fetches the Dynamics AX calendars of a data source through the calendars client, converts them
 * into domain calendars and keeps the running or finished fetch per data source Id. One instance
 * exists per Autofac lifetime scope, so the cache lasts only as long as that scope.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx.Smart.SourceCalendars;

[InstancePerLifetimeScope(As = new[] { typeof( IDynamicsAxCalendars ) })]
public class CachingDynamicsAxCalendars : IDynamicsAxCalendars
{
    private readonly IDynamicsAxCalendarsClient _client;
    private readonly IDataSourceSettingsCollectionConverter _dataSourceSettingsCollectionConverter;
    private readonly IDynamicsAxCalendarConverter _calendarConverter;

    // Stores the task, not the result, so calls that arrive while a fetch is still running await
    // that same fetch instead of starting another.
    private readonly ConcurrentDictionary<DomainObjectId, Task<IReadOnlyList<DynamicsAxCalendar>>> _cache = new ConcurrentDictionary<DomainObjectId, Task<IReadOnlyList<DynamicsAxCalendar>>>();

    public CachingDynamicsAxCalendars(
        IDynamicsAxCalendarsClient client,
        IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter,
        IDynamicsAxCalendarConverter calendarConverter)
    {
        _client = client;
        _dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
        _calendarConverter = calendarConverter;
    }

    public async Task<IReadOnlyList<DynamicsAxCalendar>> GetCalendars(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        // Keyed only by data source Id. While a fetch is cached the settings, token and timeout of
        // later calls are not used; a fetch that fails is removed so a later call fetches again.
        var task = _cache
            .GetOrAdd( dataSource.Id, async _ =>
                {
                    // Runs only when no task is cached for the Id, so settings are converted once
                    // per fetch.
                    var dataSourceSettingsDto = _dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);
                    var calendarsDto = await _client.GetCalendars(
                        dataSource,
                        dataSourceSettingsDto,
                        TimeSpan.FromMinutes( 60 ),
                        cancellationToken)
                    .ConfigureAwait(false);
                    // ToList makes the cached task hold a finished list, where a lazy Select would
                    // redo the conversion on each enumeration. A reporting type the converter does
                    // not know throws here and faults the cached task.
                    return calendarsDto.Select( _calendarConverter.FromSerializationModel ).ToList();
                } );
        try
        {
            return await task.ConfigureAwait( false );
        }
        catch
        {
            ((ICollection<KeyValuePair<DomainObjectId, Task<IReadOnlyList<DynamicsAxCalendar>>>>)_cache)
                .Remove( new KeyValuePair<DomainObjectId, Task<IReadOnlyList<DynamicsAxCalendar>>>( dataSource.Id, task ) );
            throw;
        }
    }
}

/*
 * Turns calendar transfer objects from the API into domain calendars, converting each level and
 * its reporting type in turn. The three overloads share one name and are picked by parameter type,
 * so the Select at the calendar level binds to the level overload.
 */
using System;
using System.Linq;
using ObmeDor.Core.Analytics;
using DynamicsAxCalendarDto = Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAxCalendar;
using DynamicsAxCalendarLevelDto = Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAxCalendarLevel;
using ReportingTypeDto = Pelvazo.DataSource.DynamicsAx.Api.Dto.ReportingType;
using ReportingTypeSch = ObmeDor.Core.Analytics.ReportingType;

namespace ObmeDor.DataSource.DynamicsAx.Smart.SourceCalendars;

public class DynamicsAxCalendarConverter : IDynamicsAxCalendarConverter
{
    public DynamicsAxCalendar FromSerializationModel( DynamicsAxCalendarDto serializationModel )
    {
        return new DynamicsAxCalendar( serializationModel.Name, serializationModel.Description, serializationModel.DefaultHierarchyLevels.Select( FromSerializationModel ).ToList() );
    }

    private static DynamicsAxCalendarLevel FromSerializationModel( DynamicsAxCalendarLevelDto serializationModel )
    {
        return new DynamicsAxCalendarLevel( serializationModel.SourceColumnName, serializationModel.NameColumnName, FromSerializationModel( serializationModel.ReportingType ) );
    }

    private static ReportingType FromSerializationModel( ReportingTypeDto domainModel )
    {
        switch ( domainModel )
        {
            case ReportingTypeDto.Regular:
                return ReportingTypeSch.Regular;
            case ReportingTypeDto.Years:
                return ReportingTypeSch.Years;
            default:
                // Only Regular and Years map; any other value throws, which fails the whole
                // calendar list being converted rather than dropping one level.
                throw new ArgumentOutOfRangeException( nameof( domainModel ), domainModel, null );
        }
    }
}

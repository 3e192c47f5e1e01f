/*
 * Maps the API's calendar DTO, aliased DtoDynamicsAxCalendar, to the local DynamicsAxCalendar
 * type.
 */
using DtoDynamicsAxCalendar = Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAxCalendar;

namespace ObmeDor.DataSource.DynamicsAx.Smart.SourceCalendars
{
	public interface IDynamicsAxCalendarConverter
	{
		DynamicsAxCalendar FromSerializationModel(DtoDynamicsAxCalendar serializationModel);
	}
}

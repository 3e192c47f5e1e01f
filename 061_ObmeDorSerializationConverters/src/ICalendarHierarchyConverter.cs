namespace ObmeDor.Serialization.Converters;

using Pelvazo.Collections;
using ObmeDor.Core.Date;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts CalendarHierarchy to and from its serialization model SCalendarHierarchy; implemented by <see cref="CalendarHierarchyConverter"/>.
/// </summary>
public interface ICalendarHierarchyConverter : ISerializationConverter<CalendarHierarchy, SCalendarHierarchy>
{
}

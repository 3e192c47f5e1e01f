namespace ObmeDor.Serialization.Converters;

using System;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IProcessSchedule to and from its serialization model SProcessSchedule; implemented by <see cref="ProcessScheduleConverter"/>.
/// </summary>
public interface IProcessScheduleConverter : ISerializationConverter<IProcessSchedule, SProcessSchedule>
{
}

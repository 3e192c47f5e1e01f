namespace ObmeDor.Serialization.Converters;

using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ColumnDataInfo to and from its serialization model SColumnDataInfo; implemented by <see cref="ColumnDataInfoConverter"/>.
/// </summary>
public interface IColumnDataInfoConverter : ISerializationConverter<ColumnDataInfo, SColumnDataInfo>
{
}

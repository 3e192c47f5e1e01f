namespace ObmeDor.Serialization.Converters;

using System;
using ObmeDor.SerializationModel;
using ObmeDor.Core.Relational;

/// <summary>
/// Converts DataType to and from its serialization model SDataType; implemented by <see cref="gets"/>.
/// </summary>
public interface IColumnDataTypeConverter : ISerializationConverter<DataType, SDataType>
{
}

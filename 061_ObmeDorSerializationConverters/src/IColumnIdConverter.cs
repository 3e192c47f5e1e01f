namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Relational;
using ObmeDor.Serialization;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ColumnId to and from its serialization model SColumnId; implemented by <see cref="ColumnIdConverter"/>.
/// </summary>
public interface IColumnIdConverter : ISerializationConverter<ColumnId, SColumnId>
{
}

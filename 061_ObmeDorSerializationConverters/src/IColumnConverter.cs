namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Relational;
using ObmeDor.Serialization;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IColumn to and from its serialization model SColumn; implemented by <see cref="ColumnConverter"/>.
/// </summary>
public interface IColumnConverter : ISerializationConverter<IColumn, SColumn>
{
}

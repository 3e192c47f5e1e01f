namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Relational;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ColumnUpdateOptions to and from its serialization model SColumnUpdateOptions; implemented by <see cref="ColumnUpdateOptionsConverter"/>.
/// </summary>
public interface IColumnUpdateOptionsConverter : ISerializationConverter<ColumnUpdateOptions, SColumnUpdateOptions>
{
}

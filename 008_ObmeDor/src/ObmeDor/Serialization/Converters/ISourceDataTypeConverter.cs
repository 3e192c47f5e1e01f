namespace ObmeDor.Serialization.Converters;

using ObmeDor.DataSource.DataTypes;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ISourceDataType to and from its serialization model SSourceDataType; implemented by <see cref="SourceDataTypeConverter"/>.
/// </summary>
public interface ISourceDataTypeConverter : ISerializationConverter<ISourceDataType, SSourceDataType>
{
}

namespace ObmeDor.Serialization.Converters;

using ObmeDor.SerializationModel;
using ObmeDor.SqlGraph;

/// <summary>
/// Converts ISortMethod to and from its serialization model SSortMethod; implemented by <see cref="SortMethodConverter"/>.
/// </summary>
public interface ISortMethodConverter : ISerializationConverter<ISortMethod, SSortMethod>
{
}

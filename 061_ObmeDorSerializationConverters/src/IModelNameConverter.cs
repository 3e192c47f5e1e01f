namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IModelName to and from its serialization model SModelName; implemented by <see cref="ModelNameConverter"/>.
/// </summary>
public interface IModelNameConverter : ISerializationConverter<IModelName, SModelName>
{
}

namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ModelProfileOptions to and from its serialization model SModelProfileOptions; implemented by <see cref="ModelProfileOptionsConverter"/>.
/// </summary>
public interface IModelProfileOptionsConverter : ISerializationConverter<ModelProfileOptions, SModelProfileOptions>
{
}

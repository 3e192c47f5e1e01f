namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts PipelineMaterializationMode to and from its serialization model SPipelineMaterializationMode; implemented by <see cref="PipelineMaterializeModeConverter"/>.
/// </summary>
public interface IPipelineMaterializeModeConverter : ISerializationConverter<PipelineMaterializationMode, SPipelineMaterializationMode>
{
}

namespace ObmeDor.Serialization.Converters.Core;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts a reference to a pipeline (IPipelineReferenceState) to and from SPipelineReference; implemented by the
/// modeller's PersistedPipelineReferenceConverter (068), which knows the pipeline resources.
/// </summary>
public interface IPersistedPipelineReferenceConverter : ISerializationConverter<IPipelineReferenceState, SPipelineReference>
{
}

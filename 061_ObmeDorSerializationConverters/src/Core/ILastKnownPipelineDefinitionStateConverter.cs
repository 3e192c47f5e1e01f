namespace ObmeDor.Serialization.Converters.Core;

using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ILastKnownPipelineDefinitionState to and from its serialization model SLastKnownTemplateReferenceState; implemented by <see cref="LastKnownPipelineDefinitionStateConverter"/>.
/// </summary>
public interface ILastKnownPipelineDefinitionStateConverter : ISerializationConverter<ILastKnownPipelineDefinitionState, SLastKnownTemplateReferenceState>
{
}

namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Serialization.Converters.TransformSettings;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts MappingStepState to and from its serialization model SMappingStep; implemented by <see cref="MappingStepConverter"/>.
/// </summary>
public interface IMappingStepConverter : ISerializationConverter<MappingStepState, SMappingStep>
{
}

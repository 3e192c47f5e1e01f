namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.TransformSettings;

/// <summary>
/// Converts UnionStepState to and from its serialization model SUnionStep; implemented by <see cref="UnionStepConverter"/>.
/// </summary>
public interface IUnionStepConverter : ISerializationConverter<UnionStepState, SUnionStep>
{
}

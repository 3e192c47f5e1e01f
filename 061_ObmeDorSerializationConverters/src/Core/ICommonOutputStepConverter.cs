namespace ObmeDor.Serialization.Converters.Core;

using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Serialization.Converters.TransformSettings;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts CommonOutputStepState to and from its serialization model SCommonOutputStep; implemented by <see cref="CommonOutputStepConverter"/>.
/// </summary>
public interface ICommonOutputStepConverter : ISerializationConverter<CommonOutputStepState, SCommonOutputStep>
{
}

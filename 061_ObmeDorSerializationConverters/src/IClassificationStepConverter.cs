namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.Core.TransformSettings.History;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.Serialization.Converters.TransformSettings;

/// <summary>
/// Converts ClassificationStepState to and from its serialization model SClassificationStep; implemented by <see cref="ClassificationStepConverter"/>.
/// </summary>
public interface IClassificationStepConverter : ISerializationConverter<ClassificationStepState, SClassificationStep>
{
}

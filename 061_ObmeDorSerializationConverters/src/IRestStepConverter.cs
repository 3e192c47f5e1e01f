namespace ObmeDor.Serialization.Converters;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.Serialization.Converters.TransformSettings;

/// <summary>
/// Converts RestStepState to and from its serialization model SRestStep; implemented by <see cref="RestStepConverter"/>.
/// </summary>
public interface IRestStepConverter : ISerializationConverter<RestStepState, SRestStep>
{
}

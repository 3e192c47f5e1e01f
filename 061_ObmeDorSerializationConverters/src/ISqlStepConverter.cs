namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.TransformSettings;

/// <summary>
/// Converts SqlStepState to and from its serialization model SSqlStep; implemented by <see cref="SqlStepConverter"/>.
/// </summary>
public interface ISqlStepConverter : ISerializationConverter<SqlStepState, SSqlStep>
{
}

namespace ObmeDor.Serialization.Converters;

using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IStepDataInfo to and from its serialization model SStepDataInfo; implemented by <see cref="StepDataInfoConverter"/>.
/// </summary>
public interface IStepDataInfoConverter : ISerializationConverter<IStepDataInfo, SStepDataInfo>
{
}

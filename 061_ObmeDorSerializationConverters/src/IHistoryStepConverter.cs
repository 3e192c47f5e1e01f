namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.Core.TransformSettings.History;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.Serialization.Converters.TransformSettings;
using ObmeDor.SqlGraph;

/// <summary>
/// Converts HistoryStepState to and from its serialization model SHistoryStep; implemented by <see cref="HistoryStepConverter"/>.
/// </summary>
public interface IHistoryStepConverter : ISerializationConverter<HistoryStepState, SHistoryStep>
{
}

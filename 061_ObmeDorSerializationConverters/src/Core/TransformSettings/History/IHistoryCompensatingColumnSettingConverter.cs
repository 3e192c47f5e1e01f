namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ObmeDor.Core.DomainModel.Pipelines.Transforms.History.HistoryCompensatingColumnSettings to and from its serialization model SHistoryCompensatingColumnSettings; implemented by <see cref="HistoryCompensatingColumnSettingConverter"/>.
/// </summary>
public interface IHistoryCompensatingColumnSettingConverter : ISerializationConverter<ObmeDor.Core.DomainModel.Pipelines.Transforms.History.HistoryCompensatingColumnSettings, SHistoryCompensatingColumnSettings>
{
}

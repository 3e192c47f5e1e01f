namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

/// <summary>
/// Converts IHistoryReportingSettingsState to and from its serialization model SerializationModel.SHistoryReportingSettings; implemented by <see cref="HistoryReportingSettingsConverter"/>.
/// </summary>
public interface IHistoryReportingSettingsConverter : ISerializationConverter<IHistoryReportingSettingsState, SerializationModel.SHistoryReportingSettings>
{
}

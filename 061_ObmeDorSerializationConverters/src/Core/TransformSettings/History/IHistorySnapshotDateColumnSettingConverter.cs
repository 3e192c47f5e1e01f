namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ObmeDor.Core.DomainModel.Pipelines.Transforms.History.HistorySnapshotDateColumnSettingsState to and from its serialization model SHistorySnapshotDateColumnSettings; implemented by <see cref="HistorySnapshotDateColumnSettingConverter"/>.
/// </summary>
public interface IHistorySnapshotDateColumnSettingConverter : ISerializationConverter<ObmeDor.Core.DomainModel.Pipelines.Transforms.History.HistorySnapshotDateColumnSettingsState, SHistorySnapshotDateColumnSettings>
{
}

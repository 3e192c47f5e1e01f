namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

/// <summary>
/// Converts HistoryRevisionDateColumnSettings to and from its serialization model SerializationModel.SHistoryRevisionDateColumnSettings; implemented by <see cref="HistoryRevisionDateColumnSettingConverter"/>.
/// </summary>
public interface IHistoryRevisionDateColumnSettingConverter : ISerializationConverter<HistoryRevisionDateColumnSettings, SerializationModel.SHistoryRevisionDateColumnSettings>
{
}

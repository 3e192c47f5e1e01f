namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

/// <summary>
/// Converts DurationColumnSettings to and from its serialization model SerializationModel.SHistoryDurationColumnSettings; implemented by <see cref="DurationColumnSettingConverter"/>.
/// </summary>
public interface IDurationColumnSettingConverter : ISerializationConverter<DurationColumnSettings, SerializationModel.SHistoryDurationColumnSettings>
{
}

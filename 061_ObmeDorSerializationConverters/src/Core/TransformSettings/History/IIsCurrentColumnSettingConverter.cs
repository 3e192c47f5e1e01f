namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.IsCurrentColumnSettings to and from its serialization model SHistoryIsCurrentColumnSettings; implemented by <see cref="IsCurrentColumnSettingConverter"/>.
/// </summary>
public interface IIsCurrentColumnSettingConverter : ISerializationConverter<ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.IsCurrentColumnSettings, SHistoryIsCurrentColumnSettings>
{
}

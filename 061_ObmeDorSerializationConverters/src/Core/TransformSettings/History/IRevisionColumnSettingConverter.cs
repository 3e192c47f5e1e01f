namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.RevisionColumnSettings to and from its serialization model SHistoryRevisionColumnSettings; implemented by <see cref="RevisionColumnSettingConverter"/>.
/// </summary>
public interface IRevisionColumnSettingConverter : ISerializationConverter<ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.RevisionColumnSettings, SHistoryRevisionColumnSettings>
{
}

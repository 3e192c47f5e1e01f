namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.RevisionEndColumnSettings to and from its serialization model SHistoryRevisionEndColumnSettings; implemented by <see cref="RevisionEndColumnSettingConverter"/>.
/// </summary>
public interface IRevisionEndColumnSettingConverter : ISerializationConverter<ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.RevisionEndColumnSettings, SHistoryRevisionEndColumnSettings>
{
}

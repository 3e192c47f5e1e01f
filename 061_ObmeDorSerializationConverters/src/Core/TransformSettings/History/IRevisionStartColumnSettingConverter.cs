namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.RevisionStartColumnSettings to and from its serialization model SHistoryRevisionStartColumnSettings; implemented by <see cref="RevisionStartColumnSettingConverter"/>.
/// </summary>
public interface IRevisionStartColumnSettingConverter : ISerializationConverter<ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.RevisionStartColumnSettings, SHistoryRevisionStartColumnSettings>
{
}

namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History;

using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings.HistorySettings to and from its serialization model SHistorySettings; implemented by <see cref="HistorySettingsConverter"/>.
/// </summary>
public interface IHistorySettingsConverter : ISerializationConverter<ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings.HistorySettings, SHistorySettings>
{
}

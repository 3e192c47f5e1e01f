namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using Pelvazo.Text;

/// <summary>
/// Converts HistoryColumnSettings to and from its serialization model SerializationModel.SColumnTrackingTypes; implemented by <see cref="HistoryColumnSettingsConverter"/>.
/// </summary>
public interface IHistoryColumnSettingsConverter : ISerializationConverter<HistoryColumnSettings, SerializationModel.SColumnTrackingTypes>
{
}

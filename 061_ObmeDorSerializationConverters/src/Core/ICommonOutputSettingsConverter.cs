namespace ObmeDor.Serialization.Converters.Core;

using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts CommonOutputTransformSettingsState to and from its serialization model SCdmSettings; implemented by <see cref="CommonOutputSettingsConverter"/>.
/// </summary>
public interface ICommonOutputSettingsConverter : ISerializationConverter<CommonOutputTransformSettingsState, SCdmSettings>
{
}

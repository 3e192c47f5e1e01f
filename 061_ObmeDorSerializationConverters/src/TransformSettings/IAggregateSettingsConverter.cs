namespace ObmeDor.Serialization.Converters.TransformSettings;

using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts AggregateSettings to and from its serialization model SAggregateSettings; implemented by <see cref="AggregateSettingsConverter"/>.
/// </summary>
public interface IAggregateSettingsConverter : ISerializationConverter<AggregateSettings, SAggregateSettings>
{
}

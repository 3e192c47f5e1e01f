namespace ObmeDor.Serialization.Converters.Core;

using System;
using NodaTime;
using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts GlobalDateFilterSettings to and from its serialization model SGlobalDateFilterSettings; implemented by <see cref="GlobalDateFilterSettingsConverter"/>.
/// </summary>
public interface IGlobalDateFilterSettingsConverter : ISerializationConverter<GlobalDateFilterSettings, SGlobalDateFilterSettings>
{
}

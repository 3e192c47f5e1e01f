namespace ObmeDor.Serialization.Converters;

using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts LocalizableString to and from its serialization model SLocalizableString; implemented by <see cref="LocalizableStringConverter"/>.
/// </summary>
public interface ILocalizableStringConverter : ISerializationConverter<LocalizableString, SLocalizableString>
{
}

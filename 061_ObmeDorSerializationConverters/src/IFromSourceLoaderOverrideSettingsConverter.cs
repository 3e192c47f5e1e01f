namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.SerializationModel;
using System.Linq;

/// <summary>
/// Converts FromSourceLoaderOverrideSettings to and from its serialization model SFromSourceLoaderOverrideSettings; implemented by <see cref="FromSourceLoaderOverrideSettingsConverter"/>.
/// </summary>
public interface IFromSourceLoaderOverrideSettingsConverter : ISerializationConverter<FromSourceLoaderOverrideSettings, SFromSourceLoaderOverrideSettings>
{
}

namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts LoaderFilterSettings to and from its serialization model SFilterSettings; implemented by <see cref="LoaderFilterSettingsConverter"/>.
/// </summary>
public interface ILoaderFilterSettingsConverter : ISerializationConverter<LoaderFilterSettings, SFilterSettings>
{
}

namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts LoaderGlobalDateFilterSettings to and from its serialization model SLoaderGlobalDateFilterSettings; implemented by <see cref="LoaderGlobalDateFilterSettingsConverter"/>.
/// </summary>
public interface ILoaderGlobalDateFilterSettingsConverter : ISerializationConverter<LoaderGlobalDateFilterSettings, SLoaderGlobalDateFilterSettings>
{
}

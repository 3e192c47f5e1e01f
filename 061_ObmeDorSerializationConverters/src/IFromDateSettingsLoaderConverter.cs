namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using System.Linq;
using Pelvazo.Text;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// Converts IFromDateSettingsLoaderState to and from its serialization model SFromDateSettingsLoader; implemented by <see cref="FromDateSettingsLoaderConverter"/>.
/// </summary>
public interface IFromDateSettingsLoaderConverter : ISerializationConverter<IFromDateSettingsLoaderState, SFromDateSettingsLoader>
{
}

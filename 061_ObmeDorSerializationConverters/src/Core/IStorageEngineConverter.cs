namespace ObmeDor.Serialization.Converters.Core;

using GarmeFen.Core.Resources.DataSources;
using SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts StorageEngine to and from its serialization model SStorageEngine; implemented by <see cref="StorageEngineConverter"/>.
/// </summary>
public interface IStorageEngineConverter : ISerializationConverter<StorageEngine, SStorageEngine>
{
}

namespace ObmeDor.Serialization.Converters;

using System.Linq;
using OneOf;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts IFromWarehouseQueryLoaderState to and from its serialization model SFromWarehouseQueryLoader; implemented by <see cref="FromWarehouseQueryLoaderConverter"/>.
/// </summary>
public interface IFromWarehouseQueryLoaderConverter : ISerializationConverter<IFromWarehouseQueryLoaderState, SFromWarehouseQueryLoader>
{
}

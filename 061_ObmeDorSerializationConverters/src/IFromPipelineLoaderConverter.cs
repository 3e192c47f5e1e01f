namespace ObmeDor.Serialization.Converters;

using System.Linq;
using OneOf;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts IFromPipelineLoaderState to and from its serialization model SFromPipelineLoader; implemented by <see cref="FromPipelineLoaderConverter"/>.
/// </summary>
public interface IFromPipelineLoaderConverter : ISerializationConverter<IFromPipelineLoaderState, SFromPipelineLoader>
{
}

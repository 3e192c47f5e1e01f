namespace ObmeDor.Serialization.Converters.Core;

using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Converts IFromDataSourceTableLoaderState to and from its serialization model SFromDataSourceTableLoader; implemented by <see cref="FromDataSourceTableLoaderConverter"/>.
/// </summary>
public interface IFromDataSourceTableLoaderConverter : ISerializationConverter<IFromDataSourceTableLoaderState, SFromDataSourceTableLoader>
{
}

namespace ObmeDor.Serialization.Converters.Core;

using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.DataSources;
using Pelvazo.Text;

/// <summary>
/// Converts IFromDataSourceQueryLoaderState to and from its serialization model SFromDataSourceQueryLoader; implemented by <see cref="FromDataSourceQueryLoaderConverter"/>.
/// </summary>
public interface IFromDataSourceQueryLoaderConverter : ISerializationConverter<IFromDataSourceQueryLoaderState, SFromDataSourceQueryLoader>
{
}

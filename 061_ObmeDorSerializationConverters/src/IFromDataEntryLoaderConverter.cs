namespace ObmeDor.Serialization.Converters;

using System;
using System.Linq;
using NodaTime;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;
using Pelvazo.Text;
using FromDataEntryLoaderState = ObmeDor.Core.DomainModel.Pipelines.Loaders.FromDataEntryLoaderState;

/// <summary>
/// Converts FromDataEntryLoaderState to and from its serialization model SFromDataEntryLoader; implemented by <see cref="FromDataEntryLoaderConverter"/>.
/// </summary>
public interface IFromDataEntryLoaderConverter : ISerializationConverter<FromDataEntryLoaderState, SFromDataEntryLoader>
{
}

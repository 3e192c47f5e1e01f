namespace ObmeDor.Serialization.Converters.Core;

using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ILoaderState to and from its serialization model SLoader; implemented by <see cref="LoaderConverter"/>.
/// </summary>
public interface ILoaderConverter : ISerializationConverter<ILoaderState, SLoader>
{
}

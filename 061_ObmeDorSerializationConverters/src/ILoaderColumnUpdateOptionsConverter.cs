namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts LoaderColumnUpdateOptions to and from its serialization model SLoaderColumnUpdateOptions; implemented by <see cref="LoaderColumnUpdateOptionsConverter"/>.
/// </summary>
public interface ILoaderColumnUpdateOptionsConverter : ISerializationConverter<LoaderColumnUpdateOptions, SLoaderColumnUpdateOptions>
{
}

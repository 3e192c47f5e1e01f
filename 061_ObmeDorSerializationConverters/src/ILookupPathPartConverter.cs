namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ILookupPathPartState to and from its serialization model SLookupPathPart; implemented by <see cref="LookupPathPartConverter"/>.
/// </summary>
public interface ILookupPathPartConverter : ISerializationConverter<ILookupPathPartState, SLookupPathPart>
{
}

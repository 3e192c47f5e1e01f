namespace ObmeDor.Serialization.Converters;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IManyToManyRelationshipState to and from its serialization model SManyToManyRelationship; implemented by <see cref="ManyToManyRelationshipConverter"/>.
/// </summary>
public interface IManyToManyRelationshipConverter : ISerializationConverter<IManyToManyRelationshipState, SManyToManyRelationship>
{
}

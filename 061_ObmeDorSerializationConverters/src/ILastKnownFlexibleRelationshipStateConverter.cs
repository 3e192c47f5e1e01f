namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ILastKnownFlexibleRelationshipState to and from its serialization model SLastKnownFlexibleRelationshipState; implemented by <see cref="LastKnownFlexibleRelationshipStateConverter"/>.
/// </summary>
public interface ILastKnownFlexibleRelationshipStateConverter : ISerializationConverter<ILastKnownFlexibleRelationshipState, SLastKnownFlexibleRelationshipState>
{
}

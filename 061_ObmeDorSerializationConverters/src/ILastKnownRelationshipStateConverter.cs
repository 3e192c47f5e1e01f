namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ILastKnownRelationshipState to and from its serialization model SLastKnownRelationshipState; implemented by <see cref="LastKnownRelationshipStateConverter"/>.
/// </summary>
public interface ILastKnownRelationshipStateConverter : ISerializationConverter<ILastKnownRelationshipState, SLastKnownRelationshipState>
{
}

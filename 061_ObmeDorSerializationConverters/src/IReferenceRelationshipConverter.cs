namespace ObmeDor.Serialization.Converters;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IReferenceRelationshipState to and from its serialization model SReferenceRelationship; implemented by <see cref="ReferenceRelationshipConverter"/>.
/// </summary>
public interface IReferenceRelationshipConverter : ISerializationConverter<IReferenceRelationshipState, SReferenceRelationship>
{
}

namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IFlexibleRelationshipState to and from its serialization model SFlexibleRelationship; implemented by <see cref="FlexibleRelationshipConverter"/>.
/// </summary>
public interface IFlexibleRelationshipConverter : ISerializationConverter<IFlexibleRelationshipState, SFlexibleRelationship>
{
}

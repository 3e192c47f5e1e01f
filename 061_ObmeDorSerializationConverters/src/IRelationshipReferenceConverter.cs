namespace ObmeDor.Serialization.Converters;

using Autofac;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IRelationshipReferenceState to and from its serialization model SRelationshipReference; implemented by <see cref="RelationshipReferenceConverter"/>.
/// </summary>
public interface IRelationshipReferenceConverter : ISerializationConverter<IRelationshipReferenceState, SRelationshipReference>
{
}

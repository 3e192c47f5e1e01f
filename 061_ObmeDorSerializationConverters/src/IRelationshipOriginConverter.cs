namespace ObmeDor.Serialization.Converters;

using Autofac;
using Pelvazo.Collections;
using ObmeDor.Core.Relational.Profiling;
using SModel = ObmeDor.SerializationModel;

/// <summary>
/// Converts RelationshipOrigin to and from its serialization model SModel.SRelationshipOrigin; implemented by <see cref="RelationshipOriginConverter"/>.
/// </summary>
public interface IRelationshipOriginConverter : ISerializationConverter<RelationshipOrigin, SModel.SRelationshipOrigin>
{
}

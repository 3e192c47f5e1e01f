namespace ObmeDor.Serialization.Converters;

using Autofac;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ICubeRelationshipMapping to and from its serialization model SPipelineRelationshipMapping; implemented by <see cref="RelationshipMappingConverter"/>.
/// </summary>
public interface IRelationshipMappingConverter : ISerializationConverter<ICubeRelationshipMapping, SPipelineRelationshipMapping>
{
}

namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;
using System.Linq;

/// <summary>
/// Converts ICubeRelationshipState to and from its serialization model SPipelineRelationship; implemented by <see cref="CubeRelationshipConverter"/>.
/// </summary>
public interface ICubeRelationshipConverter : ISerializationConverter<ICubeRelationshipState, SPipelineRelationship>
{
}

namespace ObmeDor.Serialization.Converters;

using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ILastKnownCubeRelationshipState to and from its serialization model SLastKnownCubeRelationshipState; implemented by <see cref="LastKnownCubeRelationshipStateConverter"/>.
/// </summary>
public interface ILastKnownCubeRelationshipStateConverter : ISerializationConverter<ILastKnownCubeRelationshipState, SLastKnownCubeRelationshipState>
{
}

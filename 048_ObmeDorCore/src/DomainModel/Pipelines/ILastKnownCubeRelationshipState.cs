/*
 * Adds a read-only list of last known mapping states to the last known relationship state.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ILastKnownCubeRelationshipState : ILastKnownRelationshipState
{
    IReadOnlyList<ILastKnownMappingState> MappingStates { get; }
}

/*
 * Keeps the reference relationship states in a list and exposes the live list through a read-only
 * view, so later changes show through it. Adding does not check for duplicate ids. Removing by id
 * drops every matching entry and ignores an unknown id.
 */
using System.Collections.Generic;
namespace ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// The state that represents the *-:1 or 1:1 relationships.
/// </summary>
public class ReferenceRelationshipsState : IReferenceRelationshipsState
{
    public IReadOnlyList<IReferenceRelationshipState> ReferenceRelationshipStates => _referenceRelationshipStates;
    private readonly List<IReferenceRelationshipState> _referenceRelationshipStates = new List<IReferenceRelationshipState>();

    public void AddReferenceRelationship(IReferenceRelationshipState relationship)
    {
        _referenceRelationshipStates.Add(relationship);
    }

    public void RemoveRelationship(RelationshipId relationshipId)
    {
        _referenceRelationshipStates.RemoveAll(r => r.Id == relationshipId);
    }
}

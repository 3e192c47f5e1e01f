/*
 * Keeps the many-to-many relationship states in a list and exposes the live list through a
 * read-only view, so later changes show through it. Adding does no duplicate check, and removing
 * by id drops every entry with that id.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// All many-to-many relationships.
/// </summary>
public class ManyToManyRelationshipsState : IManyToManyRelationshipsState
{
    public IReadOnlyList<IManyToManyRelationshipState> ManyToManyRelationshipStates => _manyToManyRelationships;
    private readonly List<IManyToManyRelationshipState> _manyToManyRelationships = new List<IManyToManyRelationshipState>();

    public void AddManyToManyRelationship(IManyToManyRelationshipState relationship)
    {
        _manyToManyRelationships.Add(relationship);
    }

    public void RemoveRelationship(RelationshipId relationshipId)
    {
        _manyToManyRelationships.RemoveAll(r => r.Id == relationshipId);
    }
}

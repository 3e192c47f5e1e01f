/*
 * Holds cube relationship data as state: the same mappings, flags, history revision inference
 * column and nullable cardinality as ICubeRelationship, but based on IRelationshipState and
 * without GetRelatedForeignKey. ICubeRelationshipHydrater turns it into the live form.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ICubeRelationshipState : IRelationshipState
{
    IReadOnlyList<ICubeRelationshipMapping> Mappings { get; }
    void AddMapping(ICubeRelationshipMapping mapping);
    void RemoveMapping(Guid id);
    void ClearMappings();
    bool IsAttributeRelationship { get; set; }
    ILocalColumnReference HistoryRevisionInferenceColumn { get; set; }
    bool IsActive { get; set; }
    RelationshipCardinality? Cardinality { get; set; }
}

/*
 * Extends a relationship with editable column mappings, attribute and active flags, a history
 * revision inference column and a nullable cardinality that may stay unset. GetRelatedForeignKey
 * maps a primary key column id to the foreign key column id it is related to.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ICubeRelationship : IRelationship
{
    IReadOnlyList<ICubeRelationshipMapping> Mappings { get; }
    void AddMapping(ICubeRelationshipMapping mapping);
    void RemoveMapping(Guid id);
    void ClearMappings();
    ColumnId GetRelatedForeignKey(ColumnId primaryKey);
    bool IsAttributeRelationship { get; set; }
    ILocalColumnReference HistoryRevisionInferenceColumn { get; set; }
    bool IsActive { get; set; }
    RelationshipCardinality? Cardinality { get; set; }
}

/*
 * Supplies the remote (primary key) columns that a relationship points at, registered as a single
 * shared instance. Cube relationships already list their mappings, so their columns are read
 * directly. Flexible relationships are handed to the strict flexible-to-cube converter, which
 * decides whether their clauses can be expressed as columns.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    [SingleInstance(As = new[] { typeof(IRelationshipRemoteColumnsProvider) })]
    internal class RelationshipRemoteColumnsProvider : IRelationshipRemoteColumnsProvider
    {
        private readonly IStrictFlexibleToCubeRelationshipConverter relationshipConverter;

        public RelationshipRemoteColumnsProvider(IStrictFlexibleToCubeRelationshipConverter relationshipConverter)
        {
            this.relationshipConverter = relationshipConverter;
        }
        
        // Match dispatches on the relationship kind; overload resolution picks the cube or
        // flexible GetRemoteColumns for each branch.
        public Maybe<IReadOnlyList<IRemoteColumnReference>> RemoteColumns(IRelationship relationship) => relationship.Match(
            GetRemoteColumns,
            GetRemoteColumns);

        // Takes each mapping's primary key in mapping order and wraps the materialized list in a
        // Maybe.
        private static Maybe<IReadOnlyList<IRemoteColumnReference>> GetRemoteColumns(ICubeRelationship relationship) => relationship.Mappings
            .Select(m => m.PrimaryKey)
            .ToList().Maybe<IReadOnlyList<IRemoteColumnReference>>();
        
        // The converter's result is passed through unchanged, so whether a value is present is
        // decided there.
        private Maybe<IReadOnlyList<IRemoteColumnReference>> GetRemoteColumns(IFlexibleRelationship relationship) =>
            relationshipConverter.ConvertPrimaryKeyClausesToColumnReferences(relationship.State);
    }
}

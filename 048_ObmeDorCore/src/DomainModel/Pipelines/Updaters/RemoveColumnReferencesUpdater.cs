/*
 * Strips every reference to a removed column from the model. In the owning pipeline it removes the
 * column from the loader keys, the warehouse keys and every column's additional-key analytics. It
 * also removes foreign-key mappings and flexible-relationship clauses that use the column. Then
 * every pipeline in the model is scanned for relationships whose primary-key side resolves to the
 * owning pipeline, and their mappings or clauses on that column are removed. A reference counts as
 * a match when it resolves in, or stores the id of, the removed column.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters {
    internal class RemoveColumnReferencesUpdater : IRemoveColumnReferencesUpdater {
        public RemoveColumnReferencesUpdater(
            IReadOnlyModel model,
            IPipelineReferenceFactory pipelineReferenceFactory,
            IRelationshipClauseStateMutator relationshipClauseStateMutator
        ) {
            _model = model;
            _pipelineReferenceFactory = pipelineReferenceFactory;
            _relationshipClauseStateMutator = relationshipClauseStateMutator;
        }

        public void RemoveReferencesToColumn( IPipeline pipeline, ColumnId removedColumnId ) {
            RemoveAdditionalKeys( pipeline, removedColumnId );

            RemoveFkMappings( pipeline, removedColumnId );

            // The owning pipeline is scanned as well, so a relationship from a pipeline to itself
            // also loses its primary-key side.
            _model.AllPipelines.ForEach( p =>
                RemovePkMappings( p, pipeline, removedColumnId )
            );
        }

        private static void RemoveAdditionalKeys( IPipeline pipeline, ColumnId removedColumnId ) {
            pipeline.Loader.RemoveKey( removedColumnId );
            pipeline.RemoveWarehouseKey( removedColumnId );
            pipeline.Analytics.ColumnAnalytics.Values.ForEach( ca => ca.AttributeAnalytics.RemoveAdditionalKeyColumn( removedColumnId ) );
        }

        /// <summary>
        /// Foreign keys belong to the owning pipeline, so references are resolved against its own
        /// schema.
        /// </summary>
        private void RemoveFkMappings( IPipeline pipeline, ColumnId removedColumnId ) {
            pipeline.CubeRelationships
                .ForEach( relationship => RemoveMappingsToColumn(
                    relationship,
                    mapping => mapping.ForeignKey,
                    pipeline,
                    removedColumnId
                ) );

            pipeline.State.FlexibleRelationshipsState.FlexibleRelationshipStates
                .ForEach( r =>
                    RemoveMappingsToColumn(
                        r,
                        GetForeignKeyExpressions,
                        pipeline,
                        removedColumnId
                    ) );
        }

        private void RemovePkMappings( IPipeline pipeline, IPipeline referencedPipeline, ColumnId removedColumnId ) {
            // A relationship whose primary key does not resolve gives null, and the coalesce turns
            // that into false, so the relationship is skipped.
            pipeline.CubeRelationships.Where( r => r.ResolvePrimaryKey()?.Equals( referencedPipeline ) ?? false ).ForEach( relationship =>
                RemoveMappingsToColumn(
                    relationship,
                    mapping => mapping.PrimaryKey,
                    referencedPipeline,
                    removedColumnId
                )
            );

            // Flexible relationships without primary-key reference state are skipped. The others
            // are resolved through a pipeline reference built from that state and compared with
            // the owning pipeline.
            pipeline.State.FlexibleRelationshipsState.FlexibleRelationshipStates.Where( r =>
                    r.PrimaryKeyReferenceState != null && _pipelineReferenceFactory.CreatePipelineReference( r.PrimaryKeyReferenceState ).Resolve()
                        .Equals( referencedPipeline )
                ).ForEach( r =>
                    RemoveMappingsToColumn(
                        r,
                        GetPrimaryKeyClauseExpressions,
                        referencedPipeline,
                        removedColumnId
                    )
                );
        }

        /// <summary>
        /// The retriever chooses which side of each mapping is tested, foreign key or primary key.
        /// Each matching mapping is then removed by its id.
        /// </summary>
        private static void RemoveMappingsToColumn(
            ICubeRelationship relationship,
            Func<ICubeRelationshipMapping, IColumnReference> columnRetriever,
            IPipeline referencedPipeline,
            ColumnId removedColumnId
        ) =>
            relationship.Mappings
                .Where( m => MatchesColumn( columnRetriever( m ), referencedPipeline, removedColumnId ) )
                .ForEach( m => relationship.RemoveMapping( m.Id ) );

        /// <summary>
        /// Only the ids of matching clauses are selected. Each one is removed from the root clause
        /// group through the mutator.
        /// </summary>
        private void RemoveMappingsToColumn(
            IFlexibleRelationshipState relationship,
            Func<IRelationshipClauseState, IColumnReference> getClauseExpression,
            IPipeline referencedPipeline,
            ColumnId removedColumnId
        ) =>
            relationship.RootClauseGroup.Clauses()
                .Where( c => ClauseExpressionMatchesColumn( c, getClauseExpression, referencedPipeline, removedColumnId ) )
                .Select( c => c.Id ).ForEach( id =>
                    _relationshipClauseStateMutator.RemoveNode( relationship.RootClauseGroup, id )
                );

        /// <summary>
        /// A null column reference never matches, so clauses whose chosen side is not a column are
        /// left in place.
        /// </summary>
        private static bool ClauseExpressionMatchesColumn(
            IRelationshipClauseState clause,
            Func<IRelationshipClauseState, IColumnReference> getClauseExpression,
            IPipeline referencedPipeline,
            ColumnId removedColumnId
        ) {
            IColumnReference columnReference = getClauseExpression( clause );
            return columnReference != null && MatchesColumn( columnReference, referencedPipeline, removedColumnId );
        }

        /// <summary>
        /// Only a column expression gives a reference. Literal and parameter expressions give null,
        /// and so does a missing foreign-key expression because of the null-conditional call.
        /// </summary>
        private static IColumnReference GetForeignKeyExpressions( IRelationshipClauseState clause ) =>
            clause.ForeignKeyExpression?.Match(
                column => column.Column,
                literal => (IColumnReference)null,
                parameter => (IColumnReference)null
            );
        private static IColumnReference GetPrimaryKeyClauseExpressions( IRelationshipClauseState clause ) {
            IColumnReferenceState pkColumnReference = clause.PrimaryKeyExpressionState?.Match(
                column => column.Column,
                literal => (IColumnReferenceState)null,
                parameter => (IColumnReferenceState)null
            );
            // A primary-key column without an id becomes a NullLocalColumnReference rather than
            // null, so that clause still passes the null check and is judged by MatchesColumn.
            return pkColumnReference?.ColumnId != null
                ? (IColumnReference)new LocalColumnReference( pkColumnReference )
                : new NullLocalColumnReference();
        }
        /// <summary>
        /// If the reference resolves in the referenced pipeline's schema, the resolved column's id
        /// is compared. Otherwise its stored ColumnId is used. For example, a reference storing id
        /// X that no longer resolves still matches a removal of X.
        /// </summary>
        private static bool MatchesColumn( IColumnReference columnReference, IPipeline referencedPipeline, ColumnId removedColumnId ) =>
            (columnReference.Resolve( referencedPipeline.Schema )?.Id ?? columnReference.ColumnId) == (TypedString)removedColumnId;

        private IReadOnlyModel _model;
        private IPipelineReferenceFactory _pipelineReferenceFactory;
        private IRelationshipClauseStateMutator _relationshipClauseStateMutator;
    }
}

/*
 * Turns a pipeline's warehouse settings and relationships into summary objects, and merges edited
 * summaries back into the live pipeline state. Serializing reads key references and the two
 * relationship collections. Applying relationships compares ids: stored relationships whose id is
 * missing from the update are removed, unknown ids are added, and matching ones are updated field
 * by field. A reference-state factory turns pipeline ids into primary-key references. Two small
 * helpers sit alongside: a template-reference hydrater that answers from the last-known stored
 * state, and an expression-change notifier whose Raise does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.UI.Copilot.PipelineSummary
{
    /// <summary>
    /// Hydrate wraps the given state without consulting any live template, so every reference it
    /// returns resolves from the stored last-known snapshot.
    /// </summary>
    internal class CommonOutputStepTemplateReferenceHydrater : ICommonOutputStepTemplateReferenceHydrater
    {
        /// <summary>
        /// Every member reads from the wrapped state, and IsValid is fixed at true, so callers
        /// always treat the reference as resolvable.
        /// </summary>
        private class LastKnownCommonOutputStepTemplateReference : ICommonOutputStepTemplateReference
        {
            private readonly ICommonOutputStepTemplateReferenceState _state;

            public LastKnownCommonOutputStepTemplateReference(ICommonOutputStepTemplateReferenceState state)
            {
                this._state = state;
            }

            public Maybe<ICommonPipelineDefinition> Resolve()
            {
                // Builds a new definition on each call from the stored name and id; only Columns
                // is set on its state, taken from the last-known template state.
                return new CommonPipelineDefinition(this._state.Name, this._state.Id, new CommonPipelineDefinitionState { Columns = this._state.LastKnownTemplateState.Columns });
            }

            public ILastKnownPipelineDefinitionState LastKnownState => this._state.LastKnownTemplateState;

            public bool IsValid => true;

            public GarmeFen.Core.Localization.LocalizableString Name => this._state.Name;

            public System.Guid ResourceId => this._state.Id;
        }

        public ICommonOutputStepTemplateReference Hydrate(ICommonOutputStepTemplateReferenceState state)
        {
            return new LastKnownCommonOutputStepTemplateReference(state);
        }
    }

    /// <summary>
    /// Raise has an empty body, so expression changes reported through this notifier trigger
    /// nothing.
    /// </summary>
    internal class CalculationExpressionChangedNotifier : ICalculationExpressionChangedNotifier
    {
        public void Raise(IStep step, ColumnId columnId)
        {
        }
    }

    public static class PipelineWarehouseSerializer
    {
        /// <summary>
        /// Warehouse keys are the analytics primary key (if any), then the analytics additional
        /// keys, then the additional warehouse keys, reduced to column-id values with nulls dropped
        /// and duplicates removed. Example: primary A, additional [B, A], warehouse [C] gives
        /// ["A","B","C"]. When nothing remains, NullIfEmpty yields null rather than an empty array.
        /// </summary>
        public static CWarehouseSettings SerializedWarehouseSettings(IPipelineState pipeline)
        {
            // The cast lets the Maybe result concatenate with the other reference sequences as
            // nullable local column references.
            var keys = ((IEnumerable<ILocalColumnReference?>)pipeline.Analytics.PrimaryKeyColumnReference.Maybe())
                .Concat(pipeline.Analytics.AdditionalKeys)
                .Concat(pipeline.AdditionalWarehouseKeys)
                .Select(c => c?.ColumnId?.Value)
                .NotNull()
                .Distinct()
                .NullIfEmpty()?.ToArray();

            // Staging keys follow the same rules but draw only on the loader's primary key and its
            // additional key references.
            var sourceKeys = ((IEnumerable<ILocalColumnReference?>)pipeline.Loader.PrimaryKeyColumnReference.Maybe())
                .Concat((IEnumerable<ILocalColumnReference?>)pipeline.Loader.AdditionalKeyColumnReferences)
                .Select(c => c?.ColumnId?.Value)
                .NotNull()
                .Distinct()
                .NullIfEmpty()?.ToArray();

            // SynchronizeDeletes is emitted only when incremental load is on; otherwise it is
            // null.
            return new CWarehouseSettings
            {
                MaterializationMode = pipeline.MaterializationMode,
                SynchronizeDeletes = pipeline.PerformWarehouseIncrementalLoad ? pipeline.SynchronizeDeletes.Value : null,
                EnforceUniqueness = pipeline.EnforceUniqueness,
                PerformWarehouseIncrementalLoad = pipeline.PerformWarehouseIncrementalLoad,
                WarehouseKeys = keys,
                StagingKeys = sourceKeys,
            };
        }

        /// <summary>
        /// Writes back the materialization mode, the uniqueness flag, the incremental-load flag
        /// and, when present, delete synchronization. WarehouseKeys and StagingKeys are not read
        /// here.
        /// </summary>
        public static void ApplyWarehouseSettings(IPipelineState pipeline, CWarehouseSettings update)
        {
            // ConvertByName maps the summary value to the enum member with the same name.
            pipeline.MaterializationMode = update.MaterializationMode.ConvertByName<PipelineMaterializationMode>();
            pipeline.EnforceUniqueness = new EnforceUniqueness(update.EnforceUniqueness);
            pipeline.PerformWarehouseIncrementalLoad = new PerformWarehouseIncrementalLoad(update.PerformWarehouseIncrementalLoad);

            // A null value leaves the stored delete setting unchanged. The serializer produces
            // null whenever incremental load is off.
            if (update.SynchronizeDeletes != null)
            {
                pipeline.SynchronizeDeletes = new SynchronizeDeletes(update.SynchronizeDeletes.Value);
            }
        }
    }



    public static class RelationshipSerializer
    {
        /// <summary>
        /// Emits one entry per stored relationship, in collection order, for both the cube and the
        /// flexible collection.
        /// </summary>
        public static CRelationships SerializedRelationships(IPipelineState pipeline)
        {
            return new CRelationships
            {
                SemanticRelationships = [.. pipeline.CubeRelationshipsState.CubeRelationshipStates.Select(SerializedSemanticRelationship)],
                FlexibleRelationships = [.. pipeline.FlexibleRelationshipsState.FlexibleRelationshipStates.Select(SerializedFlexibleRelationship)]
            };
        }

        /// <summary>
        /// A null name becomes IsDefaultRelationship = true with a null Name. Applying a summary
        /// reverses this, so default relationships round-trip. Mapping sides without a column id
        /// serialize as null.
        /// </summary>
        private static CSemanticRelationship SerializedSemanticRelationship(ICubeRelationshipState relationship)
        {
            return new CSemanticRelationship
            {
                Id = relationship.Id,
                Name = relationship.Name?.DefaultCultureValue,
                Description = relationship.Description.DefaultCultureValue,
                IsDefaultRelationship = relationship.Name == null,
                PrimaryKeyPipelineId = relationship.PrimaryKeyReferenceState?.Id,
                Mappings = [.. relationship.Mappings.Select(m => new CRelationshipColumnMapping
                {
                    ForeignKeyColumnId = m.ForeignKey.ColumnId?.Value,
                    PrimaryKeyColumnId = m.PrimaryKey.ColumnId?.Value
                })],
                Origin = relationship.DetectionOrigin
            };
        }

        /// <summary>
        /// The join condition is flattened to text here, and ApplyFlexibleRelationships compares
        /// incoming text against this same serialization.
        /// </summary>
        private static CFlexibleRelationship SerializedFlexibleRelationship(IFlexibleRelationshipState relationship)
        {
            return new CFlexibleRelationship
            {
                Id = relationship.Id,
                Name = relationship.Name?.DefaultCultureValue,
                IsDefaultRelationship = relationship.Name == null,
                Description = relationship.Description.DefaultCultureValue,
                PrimaryKeyPipelineId = relationship.PrimaryKeyReferenceState?.Id,
                JoinCondition = RelationshipClauseSerialization.Serialize(relationship.RootClauseGroup),
                Origin = relationship.DetectionOrigin
            };
        }

        /// <summary>
        /// Semantic and flexible relationships are stored in separate collections, and each is
        /// merged independently.
        /// </summary>
        public static void ApplyRelationships(IPipelineState pipeline, CRelationships update, IPipelineReferenceStateFactory pipelineReferenceStateFactory)
        {
            ApplySemanticRelationships(pipeline, update.SemanticRelationships, pipelineReferenceStateFactory);
            ApplyFlexibleRelationships(pipeline, update.FlexibleRelationships, pipelineReferenceStateFactory);
        }

        /// <summary>
        /// currentIds is captured before any removal or addition, and the loop below uses it to
        /// decide between adding and updating.
        /// </summary>
        private static void ApplySemanticRelationships(IPipelineState pipeline, CSemanticRelationship[] update, IPipelineReferenceStateFactory pipelineReferenceStateFactory)
        {
            HashSet<RelationshipId> currentIds = pipeline.CubeRelationshipsState.CubeRelationshipStates.Select(r => r.Id).ToHashSet();

            // Remove relationships that are no longer present
            foreach (RelationshipId idToRemove in currentIds.Except(update.Select(r => r.Id)))
            {
                pipeline.CubeRelationshipsState.RemoveRelationship(idToRemove);
            }

            // Add or update relationships
            foreach (var updatedRelationship in update)
            {
                // An id absent from the snapshot is new: it is built in full and the update steps
                // are skipped.
                if (!currentIds.Contains(updatedRelationship.Id))
                {
                    AddSemanticRelationship(pipeline, updatedRelationship, pipelineReferenceStateFactory);
                    continue;
                }

                // First finds a match, because only ids absent from the update were removed above.
                ICubeRelationshipState relationship = pipeline.CubeRelationshipsState.CubeRelationshipStates.First(r => r.Id == updatedRelationship.Id);

                // A null id clears the reference. A different id creates a fresh reference state.
                // An unchanged id keeps the existing reference object.
                if (updatedRelationship.PrimaryKeyPipelineId == null)
                {
                    relationship.PrimaryKeyReferenceState = null;
                }
                else if (relationship.PrimaryKeyReferenceState?.Id != updatedRelationship.PrimaryKeyPipelineId)
                {
                    relationship.PrimaryKeyReferenceState = pipelineReferenceStateFactory.CreateReferenceState(updatedRelationship.PrimaryKeyPipelineId);
                }

                if (relationship.Description.DefaultCultureValue != updatedRelationship.Description)
                {
                    // Only the default-culture text is changed, in place on the existing
                    // localizable string.
                    relationship.Description.SetDefaultCultureValue(updatedRelationship.Description);
                }

                // If IsDefaultRelationship is false and Name is null, the name becomes an empty
                // string, not null. The relationship therefore stays non-default.
                var name = updatedRelationship.IsDefaultRelationship ? null : new GarmeFen.Core.Localization.LocalizableString(updatedRelationship.Name ?? string.Empty);
                // Names are compared by default-culture text, so the object is replaced only when
                // that text actually changes.
                if (relationship.Name?.DefaultCultureValue != name?.DefaultCultureValue)
                {
                    relationship.Name = name;
                }

                // Update mappings
                relationship.ClearMappings();
                // Mappings are always rebuilt in full. A null column id becomes a Null reference
                // on that side. Other references carry only the column id, with the remaining two
                // arguments null.
                foreach (var mapping in updatedRelationship.Mappings)
                {
                    relationship.AddMapping(new RelationshipMapping(
                        mapping.ForeignKeyColumnId == null ? new NullLocalColumnReference() : new LocalColumnReference(new ColumnId(mapping.ForeignKeyColumnId), null, null),
                        mapping.PrimaryKeyColumnId == null ? new NullRemoteColumnReference() : new RemoteColumnReference(new ColumnId(mapping.PrimaryKeyColumnId), null, null)));
                }
            }
        }

        /// <summary>
        /// A primary-key reference is created only when the summary names a pipeline id; otherwise
        /// the relationship starts with none.
        /// </summary>
        private static void AddSemanticRelationship(IPipelineState pipeline, CSemanticRelationship update, IPipelineReferenceStateFactory pipelineReferenceStateFactory)
        {
            IPipelineReferenceState? primaryKeyPipelineId = update.PrimaryKeyPipelineId != null ? pipelineReferenceStateFactory.CreateReferenceState(update.PrimaryKeyPipelineId) : null;

            // Applies the same mapping conversion as the update path, so added and updated
            // relationships end up with identical mapping shapes.
            var mappings = update.Mappings.Select(m =>
                new RelationshipMapping(
                    m.ForeignKeyColumnId == null ? new NullLocalColumnReference() : new LocalColumnReference(new ColumnId(m.ForeignKeyColumnId), null, null),
                    m.PrimaryKeyColumnId == null ? new NullRemoteColumnReference() : new RemoteColumnReference(new ColumnId(m.PrimaryKeyColumnId), null, null)))
                .ToArray();

            var name = update.IsDefaultRelationship ? null : new GarmeFen.Core.Localization.LocalizableString(update.Name ?? string.Empty);

            // Relationships created from a summary are marked as user-added (048 has no assistant origin), many-to-one and
            // active, as a flexible relationship converted to the cube form.
            var relationship = new CubeRelationshipState(update.Id, name, new GarmeFen.Core.Localization.LocalizableString(update.Description), primaryKeyPipelineId, mappings, RelationshipOrigin.UserAdded, 1d,
                historyRevisionInferenceColumn: null, isActive: true, cardinality: RelationshipCardinality.ManyToOne, isAttributeRelationship: false);
            // The fully built state is added in one call after construction.
            pipeline.CubeRelationshipsState.AddCubeRelationship(relationship);
        }

        /// <summary>
        /// Uses the same snapshot, remove, and add-or-update merge as the semantic path. The
        /// difference is the join condition, which replaces mappings.
        /// </summary>
        private static void ApplyFlexibleRelationships(IPipelineState pipeline, CFlexibleRelationship[] update, IPipelineReferenceStateFactory pipelineReferenceStateFactory)
        {
            HashSet<RelationshipId> currentIds = pipeline.FlexibleRelationshipsState.FlexibleRelationshipStates.Select(r => r.Id).ToHashSet();

            // Remove relationships that are no longer present
            foreach (RelationshipId idToRemove in currentIds.Except(update.Select(r => r.Id)))
            {
                pipeline.FlexibleRelationshipsState.RemoveRelationship(idToRemove);
            }

            // Add or update relationships
            foreach (var updatedRelationship in update)
            {
                if (!currentIds.Contains(updatedRelationship.Id))
                {
                    AddFlexibleRelationship(pipeline, updatedRelationship, pipelineReferenceStateFactory);
                    continue;
                }

                IFlexibleRelationshipState relationship = pipeline.FlexibleRelationshipsState.FlexibleRelationshipStates.First(r => r.Id == updatedRelationship.Id);

                if (updatedRelationship.PrimaryKeyPipelineId == null)
                {
                    relationship.PrimaryKeyReferenceState = null;
                }
                else if (relationship.PrimaryKeyReferenceState?.Id != updatedRelationship.PrimaryKeyPipelineId)
                {
                    relationship.PrimaryKeyReferenceState = pipelineReferenceStateFactory.CreateReferenceState(updatedRelationship.PrimaryKeyPipelineId);
                }

                if (relationship.Description.DefaultCultureValue != updatedRelationship.Description)
                {
                    relationship.Description.SetDefaultCultureValue(updatedRelationship.Description);
                }

                var name = updatedRelationship.IsDefaultRelationship ? null : new GarmeFen.Core.Localization.LocalizableString(updatedRelationship.Name ?? string.Empty);
                if (relationship.Name?.DefaultCultureValue != name?.DefaultCultureValue)
                {
                    relationship.Name = name;
                }

                // Reparsing happens only when the incoming text differs from the current tree's
                // serialization. Identical text leaves the clause tree untouched.
                if (updatedRelationship.JoinCondition != RelationshipClauseSerialization.Serialize(relationship.RootClauseGroup))
                {
                    IClauseGroupState<IRelationshipClauseState> newClauses = RelationshipClauseSerialization.Parse(updatedRelationship.JoinCondition);
                    // Children and operator are copied onto the existing root group instead of
                    // replacing the root object, so the relationship keeps its root group
                    // instance.
                    relationship.RootClauseGroup.Children = newClauses.Children;
                    relationship.RootClauseGroup.LogicalOperator = newClauses.LogicalOperator;
                }
            }
        }

        /// <summary>
        /// The join condition is parsed from its text form before the state is constructed, so the
        /// new relationship starts with a full clause tree.
        /// </summary>
        private static void AddFlexibleRelationship(IPipelineState pipeline, CFlexibleRelationship update, IPipelineReferenceStateFactory pipelineReferenceStateFactory)
        {
            IPipelineReferenceState? primaryKeyPipelineId = update.PrimaryKeyPipelineId != null ? pipelineReferenceStateFactory.CreateReferenceState(update.PrimaryKeyPipelineId) : null;
            var name = update.IsDefaultRelationship ? null : new GarmeFen.Core.Localization.LocalizableString(update.Name ?? string.Empty);
            IClauseGroupState<IRelationshipClauseState> joinCondition = RelationshipClauseSerialization.Parse(update.JoinCondition);
            // New flexible relationships are marked as user-added (048 has no assistant origin) and given a weight
            // of 1.
            var relationship = new FlexibleRelationshipState(update.Id, name, new GarmeFen.Core.Localization.LocalizableString(update.Description), primaryKeyPipelineId, joinCondition, RelationshipOrigin.UserAdded, 1d);
            pipeline.FlexibleRelationshipsState.AddFlexibleRelationship(relationship);
        }
    }
}

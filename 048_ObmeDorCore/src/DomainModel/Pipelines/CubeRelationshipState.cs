/*
 * Mutable state of a cube relationship: its mappings, active flag, cardinality, attribute flag and
 * the column used to infer history revisions, on top of the base relationship fields. The short
 * constructors give a new relationship default values, while the long one restores every value as
 * given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class CubeRelationshipState : RelationshipState, ICubeRelationshipState
    {
        public CubeRelationshipState(RelationshipId id, IPipelineReferenceState primaryKey = null)
            : this(id, primaryKey, [], null)
        {
        }

        /// <summary>
        /// Each call generates a new RelationshipId, so two states built from the same key and name
        /// still differ by id.
        /// </summary>
        public CubeRelationshipState(IPipelineReferenceState primaryKey, LocalizableString name)
            : this(RelationshipId.CreateNew(), primaryKey, [], name)
        { }

        public CubeRelationshipState(IPipelineReferenceState primaryKey, IEnumerable<ICubeRelationshipMapping> mappings, LocalizableString name)
            : this(RelationshipId.CreateNew(), primaryKey, mappings, name)
        {
        }

        /// <summary>
        /// Defaults the history column to the warehouse created-time column and copies the mappings
        /// into a private list; IsActive stays true, Cardinality stays ManyToOne and
        /// IsAttributeRelationship stays false from their initializers.
        /// </summary>
        private CubeRelationshipState(
            RelationshipId id,
            IPipelineReferenceState primaryKey,
            IEnumerable<ICubeRelationshipMapping> mappings,
            LocalizableString name)
            : base(id, name, primaryKey)
        {
            HistoryRevisionInferenceColumn =
                new LocalColumnReference(
                    WarehouseIncrementalLoadSchema.CreateWarehouseCreatedTimeColumn());

            _mappings = mappings.ToList();
        }

        public CubeRelationshipState(
            RelationshipId id,
            LocalizableString name,
            LocalizableString description,
            IPipelineReferenceState primaryKey,
            IEnumerable<ICubeRelationshipMapping> mappings,
            RelationshipOrigin detectionOrigin,
            double detectionScore,
            ILocalColumnReference historyRevisionInferenceColumn,
            bool isActive,
            RelationshipCardinality? cardinality,
            bool isAttributeRelationship
       ) : base(id, name, primaryKey, detectionOrigin, detectionScore, description)
        {
            HistoryRevisionInferenceColumn = historyRevisionInferenceColumn;
            _mappings = mappings.ToList();
            IsActive = isActive;
            // Overrides the ManyToOne default and can set the cardinality to null.
            Cardinality = cardinality;
            IsAttributeRelationship = isAttributeRelationship;
        }

        /// <summary>
        /// Returns a fresh array on each read, so changes must go through AddMapping, RemoveMapping
        /// or ClearMappings.
        /// </summary>
        public IReadOnlyList<ICubeRelationshipMapping> Mappings => _mappings.ToArray();

        public bool IsActive { get; set; } = true;

        public RelationshipCardinality? Cardinality { get; set; } = RelationshipCardinality.ManyToOne;

        public void AddMapping(ICubeRelationshipMapping mapping)
        {
            _mappings.Add(mapping);
        }

        public void RemoveMapping(Guid id)
        {
            // Removes every mapping with the id; an unknown id changes nothing.
            _mappings.RemoveAll(m => m.Id == id);
        }

        public void ClearMappings()
        {
            _mappings.Clear();
        }

        public bool IsAttributeRelationship { get; set; }

        private readonly List<ICubeRelationshipMapping> _mappings;

        public ILocalColumnReference HistoryRevisionInferenceColumn { get; set; }
    }
}

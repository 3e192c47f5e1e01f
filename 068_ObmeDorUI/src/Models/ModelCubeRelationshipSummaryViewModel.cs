/*
 * Presents one cube relationship of a pipeline as a summary row. The pipeline holding the foreign
 * key is the "from" side, and the primary-key side is looked up through the relationship. Mappings
 * pairs each column mapping with the schemas of both sides, so the row can show columns from each
 * end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.UI.Models.Relationship;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models
{
    public class ModelCubeRelationshipSummaryViewModel : IModelRelationshipSummaryViewModel
    {
        private readonly ICubeRelationship relationship;
        private readonly IPipeline foreignKeyPipeline;

        public ModelCubeRelationshipSummaryViewModel(ICubeRelationship relationship, IPipeline foreignKeyPipeline)
        {
            this.relationship = relationship;
            this.foreignKeyPipeline = foreignKeyPipeline;
        }

        public Guid Id => relationship.Id.Value;

        public string Name => relationship.Name.DefaultCultureValue;

        /// <summary>
        /// Each primary-key property calls ResolvePrimaryKey afresh rather than caching it, so it
        /// reflects the model at the moment of reading.
        /// </summary>
        public string PrimaryKeyName => relationship.ResolvePrimaryKey().Safe(p => p.Name.Display.DefaultCultureValue);

        public Guid PrimaryKeyId => relationship.ResolvePrimaryKey().Safe(p => p.Id.Value);

        public bool PrimaryKeyDimensionEnabled => relationship.ResolvePrimaryKey().Safe(p => p.Analytics.DimensionEnabled);

        public bool PrimaryKeyLiteMode => relationship.ResolvePrimaryKey().Safe(p => p.Analytics.DimensionAnalytics.LiteMode);

        public bool PrimaryKeyChangeTracking => relationship.ResolvePrimaryKey().Safe(p => p.MaterializationMode == ObmeDor.Core.DomainModel.PipelineMaterializationMode.TrackChanges);

        public string FromPipelineName => foreignKeyPipeline.Name.Display.DefaultCultureValue;

        public Guid FromPipelineId => foreignKeyPipeline.Id.Value;

        public IEnumerable<RelationshipMappingViewModel> Mappings
        {
            get
            {
                var fkSchema = foreignKeyPipeline.Schema;
                // When the primary key does not resolve, an empty schema is passed instead, so
                // every mapping view model still receives a schema object.
                var pkSchema = this.relationship.ResolvePrimaryKey()?.Schema ?? new PipelineTableSchema();

                return this.relationship.Mappings.Select(m => new RelationshipMappingViewModel(m, fkSchema, pkSchema));
            }
        }

        /// <summary>
        /// Cube relationships always report the reporting kind.
        /// </summary>
        public RelationshipType Kind => RelationshipType.ForReporting;

        public bool IsActive => relationship.IsActive;
    }
}

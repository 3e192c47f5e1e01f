/*
 * Lists the mappings of one cube relationship as view models. Each is paired with the foreign key
 * pipeline's schema and with the schema of the relationship's resolved primary key side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.UI.Models.Relationship
{
    [UsedInTypeScript]
    public class RelationshipMappingsViewModel
    {
        private readonly IPipeline foreignKeyPipeline;
        private readonly ICubeRelationship cubeRelationship;
        private readonly RelationshipMappingViewModelFactory relationshipMappingViewModelFactory;

        public RelationshipMappingsViewModel(IPipeline foreignKeyPipeline, ICubeRelationship cubeRelationship, RelationshipMappingViewModelFactory relationshipMappingViewModelFactory)
        {
            this.foreignKeyPipeline = foreignKeyPipeline;
            this.cubeRelationship = cubeRelationship;
            this.relationshipMappingViewModelFactory = relationshipMappingViewModelFactory;
        }

        public Guid RelationshipId => this.cubeRelationship.Id;

        /// <summary>
        /// Recomputed on every read: the primary key is resolved again and a new, deferred sequence
        /// of view models is returned.
        /// </summary>
        public IEnumerable<RelationshipMappingViewModel> Mappings
        {
            get
            {
                var foreignKeySchema = this.foreignKeyPipeline.Schema;
                // If ResolvePrimaryKey returns null or a null schema, a new empty
                // PipelineTableSchema is used, so every mapping still receives a remote schema.
                var primaryKeyPipelineSchema = this.cubeRelationship.ResolvePrimaryKey()?.Schema ?? new PipelineTableSchema();

                return this.cubeRelationship.Mappings.Select(m => this.relationshipMappingViewModelFactory.CreateRelationshipMappingViewModel(m, foreignKeySchema, primaryKeyPipelineSchema));
            }
        }
    }
}

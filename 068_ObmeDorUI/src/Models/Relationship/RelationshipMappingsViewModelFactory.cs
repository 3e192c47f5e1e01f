/*
 * Builds a mappings view model for one cube relationship, found by id among a foreign key
 * pipeline's CubeRelationships.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models.Relationship
{
    [SingleInstance]
    public class RelationshipMappingsViewModelFactory
    {
        private readonly RelationshipMappingViewModelFactory relationshipMappingViewModelFactory;

        public RelationshipMappingsViewModelFactory(RelationshipMappingViewModelFactory relationshipMappingViewModelFactory)
        {
            this.relationshipMappingViewModelFactory = relationshipMappingViewModelFactory;
        }

        public RelationshipMappingsViewModel CreateRelationshipMappingsViewModel(IPipeline foreignKeyPipeline, Guid relationshipId)
        {
            // FirstOrDefault yields null when no cube relationship has this id. Safe receives that
            // result together with a lambda that builds the view model around the relationship and
            // the shared mapping view model factory.
            var flexibleRelationship =
                foreignKeyPipeline.CubeRelationships
                    .FirstOrDefault(r => r.Id == relationshipId);

            return flexibleRelationship.Safe(r => new RelationshipMappingsViewModel(foreignKeyPipeline, r, this.relationshipMappingViewModelFactory));
        }
    }
}

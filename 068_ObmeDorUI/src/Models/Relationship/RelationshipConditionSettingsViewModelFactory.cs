/*
 * Builds condition settings view models for the flexible relationships stored in one foreign key
 * pipeline's state. Every view model it creates shares the factory's pipeline, pipeline reference
 * factory, clause state mutator and group hydrater. They differ only in the relationship state
 * handed to the private overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models.Relationship
{
    public class RelationshipConditionSettingsViewModelFactory
    {
        private readonly IPipeline foreignKeyPipeline;
        private readonly IPipelineReferenceFactory pipelineReferenceFactory;
        private readonly IRelationshipClauseStateMutator relationshipClauseStateMutator;
        private readonly IRelationshipClauseGroupHydrater relationshipClauseGroupHydrater;

        public RelationshipConditionSettingsViewModelFactory(
            IPipeline foreignKeyPipeline,
            IPipelineReferenceFactory pipelineReferenceFactory,
            IRelationshipClauseStateMutator relationshipClauseStateMutator,
            IRelationshipClauseGroupHydrater relationshipClauseGroupHydrater)
        {
            this.foreignKeyPipeline = foreignKeyPipeline;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
            this.relationshipClauseStateMutator = relationshipClauseStateMutator;
            this.relationshipClauseGroupHydrater = relationshipClauseGroupHydrater;
        }

        public RelationshipConditionSettingsViewModel CreateFlexibleRelationshipConditionViewModel(Guid relationshipId)
        {
            // FirstOrDefault gives null when no stored relationship has this id, and that result
            // goes through Safe rather than straight into the constructor.
            var flexibleRelationship =
                this.foreignKeyPipeline.State.FlexibleRelationshipsState.FlexibleRelationshipStates
                    .FirstOrDefault(r => r.Id == relationshipId);

            return flexibleRelationship.Safe(this.CreateFlexibleRelationshipConditionViewModel);
        }

        /// <summary>
        /// Deferred: the relationship list is read and a view model made for each entry only when
        /// the result is enumerated. This happens again on every enumeration, so repeated
        /// enumeration yields new instances.
        /// </summary>
        public IEnumerable<RelationshipConditionSettingsViewModel> CreateAllFlexibleRelationshipConditionViewModels()
        {
            return this.foreignKeyPipeline.State.FlexibleRelationshipsState.FlexibleRelationshipStates
                .Select(this.CreateFlexibleRelationshipConditionViewModel);
        }

        /// <summary>
        /// Both public methods use this as a method group, one through Safe and the other through
        /// Select.
        /// </summary>
        private RelationshipConditionSettingsViewModel CreateFlexibleRelationshipConditionViewModel(IFlexibleRelationshipState flexibleRelationship)
        {
            return new RelationshipConditionSettingsViewModel(flexibleRelationship, this.foreignKeyPipeline, this.pipelineReferenceFactory, this.relationshipClauseStateMutator, this.relationshipClauseGroupHydrater);
        }
    }
}

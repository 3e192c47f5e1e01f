/*
 * Shows one flexible relationship's condition tree in the UI and edits it. ViewModelVisitor serves
 * every read by rebuilding the clause and group view models from the relationship's root clause
 * group. It uses the foreign key pipeline's accumulated step schema and, when a primary key
 * reference is set, the resolved primary key pipeline. Edits act on that same root group, mostly
 * through IRelationshipClauseStateMutator, so the next read is built from the changed state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UI.Models.Step;
using ObmeDor.UI.Models.Step.Filter;

namespace ObmeDor.UI.Models.Relationship
{
    public class RelationshipConditionSettingsViewModel : IConditionViewModel
    {
        private readonly IFlexibleRelationshipState flexibleRelationship;
        private readonly IPipeline foreignKeyPipeline;
        private readonly IPipelineReferenceFactory pipelineReferenceFactory;
        private readonly IRelationshipClauseStateMutator relationshipClauseStateMutator;
        private readonly IRelationshipClauseGroupHydrater relationshipClauseGroupHydrater;

        public RelationshipConditionSettingsViewModel(
            IFlexibleRelationshipState flexibleRelationship,
            IPipeline foreignKeyPipeline,
            IPipelineReferenceFactory pipelineReferenceFactory,
            IRelationshipClauseStateMutator relationshipClauseStateMutator,
            IRelationshipClauseGroupHydrater relationshipClauseGroupHydrater)
        {
            this.flexibleRelationship = flexibleRelationship;
            this.foreignKeyPipeline = foreignKeyPipeline;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
            this.relationshipClauseStateMutator = relationshipClauseStateMutator;
            this.relationshipClauseGroupHydrater = relationshipClauseGroupHydrater;
        }

        /// <summary>
        /// Nothing is cached: each call makes a new schema generator and accumulator, regenerates
        /// the schema and resolves the primary key reference again, so ClauseGroups, Clauses, the
        /// indexer and the group lookups each repeat that work.
        /// </summary>
        private ClauseNodeViewModels<IRelationshipClauseState, RelationshipClauseViewModel> ViewModelVisitor()
        {
            var schemaGenerator = new AccumulatedSchemaGenerator(new SchemaAccumulator());

            var accumulatedSchema = schemaGenerator.GenerateAccumulatedStepSchema(this.foreignKeyPipeline);
            // When PrimaryKeyReferenceState is null, no reference is created and the builder
            // receives a null primary key pipeline.
            var primaryKeyPipeline = this.flexibleRelationship.PrimaryKeyReferenceState != null ? this.pipelineReferenceFactory.CreatePipelineReference(this.flexibleRelationship.PrimaryKeyReferenceState).Resolve() : null;
            var relationshipClauseViewModelBuilder = new RelationshipClauseViewModelBuilder(this.foreignKeyPipeline, accumulatedSchema, primaryKeyPipeline);
            return relationshipClauseViewModelBuilder.CreateViewModels(this.flexibleRelationship.RootClauseGroup);
        }

        public Guid RelationshipId => this.flexibleRelationship.Id;

        /// <summary>
        /// Single throws if no clause, or more than one, has this id.
        /// </summary>
        public RelationshipClauseViewModel this[Guid clauseId] => this.Clauses.Single(c => c.Id == clauseId);

        public IEnumerable<ClauseGroupStateViewModel<IRelationshipClauseState>> ClauseGroups => this.ViewModelVisitor().ClauseGroups;

        public IEnumerable<RelationshipClauseViewModel> Clauses => this.ViewModelVisitor().Clauses;

        public LogicalOperator GetLogicalOperator(Guid groupId)
        {
            return this.GetClauseGroup(groupId).LogicalOperator;
        }

        public void SetLogicalOperator(Guid groupId, LogicalOperator logicalOperator)
        {
            this.GetClauseGroup(groupId).LogicalOperator = logicalOperator;
        }

        /// <summary>
        /// Searches a freshly built set of group view models; Single throws unless exactly one
        /// group has the id.
        /// </summary>
        private ClauseGroupStateViewModel<IRelationshipClauseState> GetClauseGroup(Guid groupId)
        {
            return this.ClauseGroups.Single(c => c.Id == groupId);
        }

        public void Group(Guid groupId, IEnumerable<Guid> nodeIds)
        {
            // The mutator receives four things. The first is the root group. The second is a
            // callback that hydrates state against this relationship, with an
            // IsParentPipelineJudge for the foreign key pipeline. The third is a new empty And
            // group with a fresh id. The fourth is the ids of the nodes to place in that group.
            this.relationshipClauseStateMutator.Group(
                this.flexibleRelationship.RootClauseGroup,
                s => this.relationshipClauseGroupHydrater.Hydrate(s, this.flexibleRelationship, new IsParentPipelineJudge(this.foreignKeyPipeline.Id), this.pipelineReferenceFactory),
                new ClauseGroupState<IRelationshipClauseState>(Guid.NewGuid(), new List<IClauseNodeState<IRelationshipClauseState>>(), LogicalOperator.And),
                nodeIds);
        }

        public void Ungroup(Guid groupId)
        {
            this.relationshipClauseStateMutator.Ungroup(this.flexibleRelationship.RootClauseGroup, groupId);
        }

        public void AddClause(Guid newClauseId)
        {
            // Builds a new list with the existing root children followed by the new clause, so the
            // clause goes at the end of the root group and not inside a nested group.
            this.flexibleRelationship.RootClauseGroup.Children = this.flexibleRelationship.RootClauseGroup.Children.Concat(new RelationshipClauseState(newClauseId).ToEnumerable()).ToList();
        }

        public void InsertClause(Guid clauseId, Guid beforeId)
        {
            var newClause = new RelationshipClauseState(clauseId);
            this.relationshipClauseStateMutator.InsertNode(this.flexibleRelationship.RootClauseGroup, newClause, beforeId);
        }

        public void RemoveClauses(IEnumerable<Guid> clauseIds)
        {
            // Ids are removed one at a time, each searched for from the root group.
            clauseIds.ForEach(id =>
            {
                this.relationshipClauseStateMutator.RemoveNode(this.flexibleRelationship.RootClauseGroup, id);
            });
        }
    }
}

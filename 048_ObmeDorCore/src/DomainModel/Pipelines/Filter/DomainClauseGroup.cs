/*
 * Presents clause group state as a read-only tree. The abstract base reads Id and LogicalOperator
 * straight from the state. On every enumeration of Children it matches each child state as a leaf
 * or a nested group and passes it to the subclass hooks. The relationship subclass turns leaves
 * into clauses through the hydrater and nested groups into new relationship groups. It hands each
 * the same three dependencies and itself as parent, so the whole tree shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines.Filter
{
    public abstract class DomainClauseGroup<TLeaf, TLeafState> : IReadOnlyClauseGroup<TLeaf>
        where TLeafState : IClauseNodeState<TLeafState>
    {
        protected DomainClauseGroup(IClauseGroupState<TLeafState> clauseGroupState,
            IReadOnlyClauseGroup<TLeaf> parent)
        {
            _clauseGroupState = clauseGroupState;
            Parent = parent;
        }
        private readonly IClauseGroupState<TLeafState> _clauseGroupState;

        protected abstract IReadOnlyFilterNode<TLeaf> CreateLeaf(TLeafState leaf);

        protected abstract IReadOnlyFilterNode<TLeaf> CreateClauseGroup(IClauseGroupState<TLeafState> clauseGroupState);
        /// <summary>
        /// Nothing is cached: each enumeration rebuilds the child views from the current state, so
        /// later state edits show up, and nested group views are new objects each time.
        /// </summary>
        public IEnumerable<IReadOnlyFilterNode<TLeaf>> Children => _clauseGroupState.Children.Select(c => c.Match(clause => CreateLeaf(clause), group => CreateClauseGroup(group)));

        public IReadOnlyClauseGroup<TLeaf> Parent { get; }

        public Guid Id => _clauseGroupState.Id;

        public LogicalOperator LogicalOperator => _clauseGroupState.LogicalOperator;
    }

    public class RelationshipClauseGroup : DomainClauseGroup<IRelationshipClause, IRelationshipClauseState>
    {
        /// <summary>
        /// Public entry point for a root view; it chains to the private constructor with a null
        /// parent.
        /// </summary>
        public RelationshipClauseGroup(IRelationshipClauseHydrater filterNodeFactory, IClauseGroupState<IRelationshipClauseState> clauseGroupState, IFlexibleRelationshipState flexibleRelationshipState, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory) : this(filterNodeFactory, clauseGroupState, null, flexibleRelationshipState, isParentPipelineJudge, pipelineReferenceFactory)
        {
        }

        private RelationshipClauseGroup(IRelationshipClauseHydrater filterNodeFactory, IClauseGroupState<IRelationshipClauseState> clauseGroupState, IReadOnlyClauseGroup<IRelationshipClause> parent, IFlexibleRelationshipState flexibleRelationshipState, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory) : base(clauseGroupState, parent)
        {
            _filterNodeFactory = filterNodeFactory;
            _flexibleRelationshipState = flexibleRelationshipState;
            _isParentPipelineJudge = isParentPipelineJudge;
            _pipelineReferenceFactory = pipelineReferenceFactory;
        }

        private readonly IRelationshipClauseHydrater _filterNodeFactory;

        protected override IReadOnlyFilterNode<IRelationshipClause> CreateLeaf(IRelationshipClauseState leaf)
        {
            // Passing this makes the clause's parent the group that produced it.
            return _filterNodeFactory.CreateRelationshipClause(leaf, this, _flexibleRelationshipState, _isParentPipelineJudge, _pipelineReferenceFactory);
        }

        protected override IReadOnlyFilterNode<IRelationshipClause> CreateClauseGroup(IClauseGroupState<IRelationshipClauseState> clauseGroupState)
        {
            // Nested views go through the private constructor so they get this group as parent.
            return new RelationshipClauseGroup(_filterNodeFactory, clauseGroupState, this, _flexibleRelationshipState, _isParentPipelineJudge, _pipelineReferenceFactory);
        }
        private readonly IFlexibleRelationshipState _flexibleRelationshipState;
        private readonly IIsParentPipelineJudge _isParentPipelineJudge;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;
    }
}

/*
 * Presents a stored relationship clause as a leaf node in a tree of filter clauses. Id, Not,
 * Operator, the foreign key expression and the original source column mapping are read directly
 * from the clause state. The primary key expression is instead rebuilt from its stored state on
 * each read, using the flexible relationship state, the parent-pipeline judge and the pipeline
 * reference factory. The constructor sets the parent group, and a clause never has children.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public class RelationshipClause : IRelationshipClause
    {
        /// <summary>
        /// This is the only source for the simple getters. They read it when called rather than
        /// copying values in the constructor.
        /// </summary>
        private IRelationshipClauseState _clauseState;

        private IFlexibleRelationshipState _flexibleRelationshipState;

        private IFlexibleRelationshipPrimaryKeyClauseExpressionHydrater
            _primaryKeyClauseExpressionHydrater;

        private IIsParentPipelineJudge _isParentPipelineJudge;

        private IPipelineReferenceFactory _pipelineReferenceFactory;

        public RelationshipClause(
            IRelationshipClauseState clauseState,
            IReadOnlyClauseGroup<IRelationshipClause> parent,
            IFlexibleRelationshipState flexibleRelationshipState,
            IFlexibleRelationshipPrimaryKeyClauseExpressionHydrater
                primaryKeyClauseExpressionHydrater,
            IIsParentPipelineJudge isParentPipelineJudge,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            _clauseState = clauseState;
            _flexibleRelationshipState = flexibleRelationshipState;
            _primaryKeyClauseExpressionHydrater = primaryKeyClauseExpressionHydrater;
            _isParentPipelineJudge = isParentPipelineJudge;
            _pipelineReferenceFactory = pipelineReferenceFactory;
            Parent = parent;
        }

        public Guid Id => _clauseState.Id;

        public IFlexibleRelationshipForeignKeyClauseExpression ForeignKeyExpression
        {
            get => _clauseState.ForeignKeyExpression;
        }

        public bool Not
        {
            get => _clauseState.Not;
        }

        public OperatorType Operator
        {
            get => _clauseState.Operator;
        }

        public ISourceColumnMapping OriginalSourceColumnMapping
        {
            get => _clauseState.OriginalSourceColumnMapping;
        }

        /// <summary>
        /// No result is cached, so the hydrater runs again on every read. When the state has no
        /// primary key expression state, this returns null and the hydrater is not called.
        /// </summary>
        public IFlexibleRelationshipPrimaryKeyClauseExpression PrimaryKeyExpression
        {
            get => 
                _clauseState.PrimaryKeyExpressionState == null
                ? null 
                : _primaryKeyClauseExpressionHydrater.Hydrate(
                    _clauseState.PrimaryKeyExpressionState,
                    _flexibleRelationshipState,
                    _isParentPipelineJudge,
                    _pipelineReferenceFactory);
        }

        /// <summary>
        /// Because of the yield break, enumeration returns an empty sequence. Only groups, not
        /// single clauses, hold child nodes.
        /// </summary>
        public IEnumerable<IReadOnlyFilterNode<IRelationshipClause>> Children { get { yield break; } }

        /// <summary>
        /// The group that contains this clause, supplied by whoever builds the tree and never
        /// changed afterwards.
        /// </summary>
        public IReadOnlyClauseGroup<IRelationshipClause> Parent { get; }
    }
}

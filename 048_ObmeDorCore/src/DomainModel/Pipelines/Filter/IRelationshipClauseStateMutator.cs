/*
 * Edits a relationship clause tree that is held as state objects. Grouping, ungrouping, inserting
 * and removing all address nodes by their Guid ids, while Group and InsertNode also take new state
 * objects to place in the tree.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Filter
{
    using System;
    using System.Collections.Generic;
    using Transforms.Lookup;

    public interface IRelationshipClauseStateMutator
    { 
        /// <summary>
        /// Group also takes a factory that turns a group state into a read-only clause group, so it
        /// can get a read-only view of any group state in the tree.
        /// </summary>
        void Group(
            IClauseGroupState<IRelationshipClauseState> rootClauseGroup,
            Func<IClauseGroupState<IRelationshipClauseState>, IReadOnlyClauseGroup<Transforms.Lookup.IRelationshipClause>> readOnlyClauseGroupFactory, 
            IClauseGroupState<IRelationshipClauseState> newGroup, 
            IEnumerable<Guid> childrenIds);

        void Ungroup(
            IClauseGroupState<IRelationshipClauseState> clauseGroup,
            Guid groupIdToUngroup);
        
        void InsertNode(
            IClauseGroupState<IRelationshipClauseState> clauseGroup, 
            IClauseNodeState<IRelationshipClauseState> node, 
            Guid beforeNodeId);

        void RemoveNode(
            IClauseGroupState<IRelationshipClauseState> clauseGroup,
            Guid nodeId);
    }
}

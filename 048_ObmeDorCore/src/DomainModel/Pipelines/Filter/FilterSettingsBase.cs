/*
 * Holds a filter as a mutable tree rooted at a clause group and offers edits by id: adding,
 * inserting and removing clauses, grouping nodes under a new group, and ungrouping. Lookups walk
 * the tree with the post-order helpers from FilterNodeExtensions and compare Id values. The
 * concrete subclass supplies new clause objects through InstantiateClause. Clear swaps in a fresh
 * root rather than emptying the old one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;

namespace ObmeDor.Core.DomainModel.Pipelines.Filter {
    public abstract partial class FilterSettingsBase<TClause> where TClause : class, IMutableFilterNode<TClause> {

        /// <summary>
        /// Clauses added without a target position go directly under this group. Only Clear, or
        /// another constructor, replaces it.
        /// </summary>
        public IMutableClauseGroup<TClause> RootClauseGroup {
            get;
            private set;
        }

        /// <summary>
        /// Subclasses create the concrete clause from the caller's id. AddClause(Guid) and
        /// InsertClause depend on this.
        /// </summary>
        protected abstract TClause InstantiateClause(Guid clauseId);

        /// <summary>
        /// Hands a new root group with a random Guid to another constructor, so each settings
        /// object gets its own root.
        /// </summary>
        protected FilterSettingsBase() : this(ClauseGroup.CreateClauseGroup<TClause>(Guid.NewGuid())) { }

        /// <summary>
        /// True once the root has any child, clause or group; a single empty nested group still
        /// counts.
        /// </summary>
        public bool HasSettings => RootClauseGroup.Children.Any();

        /// <summary>
        /// Searches clauses at every depth, not only direct children of the root, and returns null
        /// when no clause has the id.
        /// </summary>
        private TClause FindClauseById(Guid nodeId) {
            return RootClauseGroup.Clauses().FirstOrDefault(c => c.Id == nodeId);
        }

        private IMutableClauseGroup<TClause> FindClauseGroupById(Guid groupId) {
            return RootClauseGroup.ClauseGroups().FirstOrDefault(g => g.Id == groupId);
        }

        private IMutableFilterNode<TClause> FindNodeById(Guid nodeId) {
            return FindNodeById(nodeId, RootClauseGroup);
        }

        /// <summary>
        /// The walk includes searchNode itself, since post-order ends with it, so the root group's
        /// own id is found too.
        /// </summary>
        private static IMutableFilterNode<TClause> FindNodeById(Guid nodeId, IMutableFilterNode<TClause> searchNode) {
            return searchNode.PostOrder().FirstOrDefault(n => n.Id == nodeId);
        }

        /// <summary>
        /// AddGroupOptionsFactory works out from the requested ids and the current tree three
        /// things: the parent, the insert position and the nodes to move. The new group is inserted
        /// before any node moves so the moved nodes have a target.
        /// </summary>
        public void Group(Guid groupId, IEnumerable<Guid> nodeIds) {
            var addGroupOptions = new AddGroupOptionsFactory().CreateAddGroupOptions(nodeIds, RootClauseGroup);
            var newGroup        = this.CreateAndAddGroup(groupId, addGroupOptions);

            // NotNull skips ids that no longer resolve. The old parent is captured before AddNode,
            // so the removal targets the group the node came from even if AddNode repoints
            // c.Parent.
            addGroupOptions.NodesToAddToGroup.Select(this.FindNodeById).NotNull().ForEach(c => {
                var oldParent = c.Parent;
                newGroup.AddNode(c);
                oldParent.RemoveNode(c);
            });
        }

        /// <summary>
        /// Throws InvalidOperationException when either the parent group or the node to insert
        /// before is missing. Both checks run before anything is inserted, so a failure leaves the
        /// tree unchanged.
        /// </summary>
        private IMutableClauseGroup<TClause> CreateAndAddGroup(Guid groupId, AddGroupOptions addGroupOptions) {
            var      parent      = this.FindClauseGroupById(addGroupOptions.ParentNodeId);
            if(parent == null) {
                throw new InvalidOperationException("Tried to add new group to a group that does not exist");
            }

            var      beforeNode  = this.FindNodeById(addGroupOptions.BeforeNodeId) ?? throw new InvalidOperationException("Tried to insert new group before a clause that does not exist");
            var      newGroup    = ClauseGroup.CreateClauseGroup<TClause>(groupId);
            parent.InsertNode(newGroup, beforeNode);
            return newGroup;
        }

        /// <summary>
        /// An unknown id throws. Where the group's children end up is decided by the group's own
        /// Ungroup.
        /// </summary>
        public void Ungroup(Guid groupId) {
            var group = this.FindClauseGroupById(groupId) ?? throw new InvalidOperationException("Tried to ungroup a group from outside the tree");
            group.Ungroup();
        }

        /// <summary>
        /// Adds under the root group, never under a nested group; InsertClause places a clause
        /// elsewhere.
        /// </summary>
        public void AddClause(Guid clauseId) {
            this.RootClauseGroup.AddNode(this.InstantiateClause(clauseId));
        }

        public void AddClause(TClause clause) {
            this.RootClauseGroup.AddNode(clause);
        }

        /// <summary>
        /// The new clause goes into whichever group holds the clause with beforeId, at any depth.
        /// beforeId must name a clause, not a group, otherwise this throws.
        /// </summary>
        public void InsertClause(Guid clauseId, Guid beforeId) {
            var before = this.FindClauseById(beforeId);
            if(before == null) {
                throw new InvalidOperationException("Tried to insert new clause before a clause that does not exist");
            }
            before.Parent.InsertNewNode(this.InstantiateClause(clauseId), before);
        }

        /// <summary>
        /// Ids with no matching clause, including group ids, are ignored, so unknown or repeated
        /// ids have no effect.
        /// </summary>
        public void RemoveClauses(IEnumerable<Guid> clauseIds) {
            foreach(var clause in clauseIds.Select(this.FindClauseById).NotNull()) {
                clause.Parent.RemoveNode(clause);
            }
        }

        /// <summary>
        /// Replaces the whole tree with a new root that has a new id. References still held to the
        /// old root no longer affect these settings.
        /// </summary>
        public void Clear() {
            this.RootClauseGroup = ClauseGroup.CreateClauseGroup<TClause>(Guid.NewGuid());
        }
    }
}

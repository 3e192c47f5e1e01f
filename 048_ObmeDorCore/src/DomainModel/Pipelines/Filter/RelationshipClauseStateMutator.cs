/*
 * Edits a relationship clause state tree in place by assigning new Children lists. Group gets a
 * parent id, an insert-before id and the nodes to move from the options factory, using a read-only
 * view of the root. It then inserts the new group and moves those nodes into it. Ungroup dissolves
 * a non-root group into its parent, and InsertNode and RemoveNode search the tree recursively by
 * id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines.Filter
{
    [SingleInstance(As = new[] { typeof(IRelationshipClauseStateMutator) })]
    public class RelationshipClauseStateMutator : IRelationshipClauseStateMutator
    {
        public RelationshipClauseStateMutator(IAddGroupOptionsFactory addGroupOptionsFactory)
        {
            _addGroupOptionsFactory = addGroupOptionsFactory;
        }

        public void Group(IClauseGroupState<IRelationshipClauseState> rootClauseGroup,
            Func<IClauseGroupState<IRelationshipClauseState>, IReadOnlyClauseGroup<IRelationshipClause>> readOnlyClauseGroupFactory, 
            IClauseGroupState<IRelationshipClauseState> newGroup, IEnumerable<Guid> childrenIds)
        {
            var addGroupOptions = _addGroupOptionsFactory.CreateAddGroupOptions<IRelationshipClause>(childrenIds,
                readOnlyClauseGroupFactory(rootClauseGroup));
                // Insertion comes first while the BeforeNodeId node is still in the parent; the
                // remap step removes grouped nodes, which may include it.
                AddNewGroupToTree(rootClauseGroup, newGroup, addGroupOptions);
            RemapNodeToNewGroup(rootClauseGroup, newGroup, addGroupOptions.NodesToAddToGroup);
        }
        private readonly IAddGroupOptionsFactory _addGroupOptionsFactory;

        private void RemapNodeToNewGroup(IClauseGroupState<IRelationshipClauseState> rootClauseGroup,
            IClauseGroupState<IRelationshipClauseState> newGroup, IReadOnlyList<Guid> idsOfNodesToRemap)
        {
            // ToList runs the lookups now, before RemoveNode detaches the nodes; a lazy query
            // would search the tree after they are gone.
            var childrenToAddToGroup = idsOfNodesToRemap.Select(id => FindNodeById(rootClauseGroup, id)).ToList();
            // Removal starts at the root, so each id is dropped at any depth.
            idsOfNodesToRemap.ForEach(id => RemoveNode(rootClauseGroup, id));
            newGroup.Children = childrenToAddToGroup;
        }

        private static void AddNewGroupToTree(IClauseGroupState<IRelationshipClauseState> rootClauseGroup,
            IClauseGroupState<IRelationshipClauseState> newGroup, AddGroupOptions addGroupOptions)
        {
            var parentGroup = FindGroupById(rootClauseGroup, addGroupOptions.ParentNodeId);
            var testChildren = parentGroup.Children.ToList();
            // With children [A, B, C] and BeforeNodeId B, the list becomes [A, new, B, C].
            testChildren.Insert(testChildren.IndexOf(c => c.Id == addGroupOptions.BeforeNodeId), newGroup);
            parentGroup.Children = testChildren;
        }

        private static IClauseGroupState<IRelationshipClauseState> FindGroupById(IClauseGroupState<IRelationshipClauseState> rootClauseGroup, Guid groupId)
        {
            // Single throws if no group or more than one has this id.
            var parentClauseGroup = rootClauseGroup.ClauseGroups().Single(n => n.Id == groupId);
            return parentClauseGroup;
        }

        private static IClauseNodeState<IRelationshipClauseState> FindNodeById(IClauseGroupState<IRelationshipClauseState> rootClauseGroup, Guid id)
        {
            // PostOrder reaches nodes at every depth; Single throws unless exactly one matches.
            var parentClauseGroup = rootClauseGroup.PostOrder().Single(n => n.Id == id);
            return parentClauseGroup;
        }

        public void Ungroup(IClauseGroupState<IRelationshipClauseState> clauseGroup, Guid groupIdToUngroup)
        {
            // The root has no parent, and the guard below needs one, so the root itself is never
            // dissolved.
            Ungroup(clauseGroup, groupIdToUngroup, null);
        }

        private void Ungroup(IClauseGroupState<IRelationshipClauseState> clauseGroup, Guid groupIdToUngroup,
            IClauseGroupState<IRelationshipClauseState> parentClauseGroup)
        {
            if (parentClauseGroup != null && clauseGroup.Id == groupIdToUngroup)
            {
                // Each child goes in just before the group, in order: parent [X, G(a, b), Y]
                // becomes [X, a, b, G, Y], then G is filtered out to give [X, a, b, Y].
                clauseGroup.Children.ForEach(c => InsertNode(parentClauseGroup, c, clauseGroup.Id));
                parentClauseGroup.Children = parentClauseGroup.Children.Where(c => c.Id != groupIdToUngroup).ToList();
            }
            else
            {
                // A matched group's subtree is not searched further; otherwise the search descends
                // with the current group as parent.
                clauseGroup.Children.ForEach(c => c.Switch(clause => { }, group => Ungroup(group, groupIdToUngroup, clauseGroup)));
            }
        }

        public void InsertNode(IClauseGroupState<IRelationshipClauseState> clauseGroup, IClauseNodeState<IRelationshipClauseState> node,
            Guid beforeNodeId)
        {
            if (clauseGroup.Children.Any(c => c.Id == beforeNodeId))
            {
                var childrenCopy = clauseGroup.Children.ToList();
                childrenCopy.Insert(childrenCopy.IndexOf(n => n.Id == beforeNodeId), node);
                clauseGroup.Children = childrenCopy;
                return;
            }

            // Without a direct match every nested group is searched; an id absent from the tree
            // changes nothing.
            clauseGroup.Children.ForEach(c => c.Switch(a => { }, group => InsertNode(group, node, beforeNodeId)));
        }

        public void RemoveNode(IClauseGroupState<IRelationshipClauseState> clauseGroup, Guid nodeId)
        {
            // Direct children are filtered first, so a removed group's subtree is not visited
            // below.
            clauseGroup.Children = clauseGroup.Children.Where(c => c.Id != nodeId).ToList();
            clauseGroup.Children.ForEach(c => c.Switch(
                clause => { },
                group => RemoveNode(group, nodeId)));
        }
    }
}

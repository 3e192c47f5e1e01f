/*
 * Orders dimension tree nodes for display by chaining comparers: node kind, then level number,
 * then members, then caption. Each step returns null when it cannot decide, so the ?? chain in
 * Compare falls through to the next. A node's kind rank is the position of the first matching
 * predicate in a fixed table.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections;
using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Models.DimensionTree
{
    internal class DimensionTreeOrdering : IComparer<DimensionTreeNode>
    {
        /// <summary>
        /// Earlier entries sort first. The [Measures] check must stay above the plain dimension
        /// check, or a first-match lookup would rank it with the other dimensions.
        /// </summary>
        private static readonly Func<IDimensionTreeNodeSpecifier, bool>[] NodeTypeOrder =
        {
            id => id is CubeNodeSpecifier,
            id => id is DimensionNodeSpecifier dimensionNodeSpecifier &&
                  dimensionNodeSpecifier.UniqueName == "[Measures]",
            id => id is DimensionNodeSpecifier,
            id => id is TimeFunctionsFolderNodeSpecifier,
            id => id is DisplayFolderNodeSpecifier,
            id => id is MeasureGroupNodeSpecifier,
            id => id is TimeFunctionNodeSpecifier,
            id => id is DimensionAttributeNodeSpecifier,
            id => id is HierarchyNodeSpecifier,
            id => id is MemberPropertiesFolderNodeSpecifier,
            id => id is MemberPropertyNodeSpecifier,
            id => id is LevelNodeSpecifier,
            id => id is MeasureNodeSpecifier || id is PelvazoCalculatedMemberNodeSpecifier,
            id => id is MemberNodeSpecifier,
            id => id is SearchNodeSpecifier,
            id => id is NamedSetNodeSpecifier || id is PelvazoNamedSetNodeSpecifier
        };

        public int Compare(DimensionTreeNode x, DimensionTreeNode y)
        {
            return CompareNodeType(x, y) ?? CompareLevels(x, y) ?? CompareMembers(x, y) ?? CompareCaption(x, y);
        }

        private static int? CompareLevels(DimensionTreeNode x, DimensionTreeNode y)
        {
            if (x.Id is LevelNodeSpecifier xLevelNodeSpecifier &&
                y.Id is LevelNodeSpecifier yLevelNodeSpecifier)
            {
                // Subtraction gives the sign: level 1 against level 3 returns -2, so the shallower
                // level sorts first.
                return xLevelNodeSpecifier.LevelNumber - yLevelNodeSpecifier.LevelNumber;
            }
            
            return null;
        }

        private static int? CompareNodeType(DimensionTreeNode x, DimensionTreeNode y)
        {
            var xIndex = NodeTypeOrder.IndexOf(o => o(x.Id));
            var yIndex = NodeTypeOrder.IndexOf(o => o(y.Id));
            // Equal ranks, including two nodes that match no entry, return null to defer to later
            // comparers. A cube (rank 0) against a dimension (rank 2) gives -2.
            return xIndex == yIndex ? (int?)null : xIndex - yIndex;
        }

        private static int? CompareMembers(DimensionTreeNode x, DimensionTreeNode y)
        {
            // Returning 0 for two members stops the chain before captions, so members keep the
            // order they arrived in, because OrderBy is stable.
            return x.Id is MemberNodeSpecifier && y.Id is MemberNodeSpecifier ? 0 : (int?)null;
        }

        private static int CompareCaption(DimensionTreeNode x, DimensionTreeNode y)
        {
            return string.Compare(x.Caption, y.Caption, System.StringComparison.CurrentCulture);
        }
    }
}

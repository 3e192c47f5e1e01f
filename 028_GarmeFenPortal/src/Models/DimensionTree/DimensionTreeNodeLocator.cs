/*
 * PathToNode collects a node and its ancestors by repeatedly asking a ParentFinder visitor for the
 * current node's parent until a visit returns null, then reverses the list. The ParentFinder is
 * bound to one cube definition and answers each visit in one of two ways. It either builds the
 * parent straight from the node's own data, or it looks the node up in the cube and builds the
 * parent through the shared specifier factory. InFolder adds a display folder node between an item
 * and its parent only when the folder path is non-empty. Display folder nodes then climb one path
 * segment at a time until they reach the node that owns the folder tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Controls.TreeViews;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Text;

namespace GarmeFen.Portal.Models.DimensionTree
{
    /// <summary>
    /// Walks from a node up to the cube through the parents the children factory puts each node under, read from the
    /// cube definition: dimensions under the cube; hierarchies under their dimension, in their display folder; levels
    /// under their hierarchy; members under their parent member, else their level (calculated ones under their
    /// hierarchy); measures under their display folder, else measure group, else the Measures dimension; named sets in
    /// their display folder under their hierarchy (the Measures dimension for measure sets); nested display folders
    /// under the folder one step up; member properties in their level's properties folder; time functions in their
    /// hierarchy's time functions folder (the template folders below it are not in the cube definition, so a time
    /// function is placed in the root one). A node the cube no longer holds ends the walk.
    /// </summary>
    public class DimensionTreeNodeLocator : IDimensionTreeNodeLocator
    {
        /// <summary>
        /// Used both to build the Measures dimension node and to recognise named sets that belong
        /// to the Measures dimension.
        /// </summary>
        private const string MeasuresUniqueName = "[Measures]";
        /// <summary>
        /// Handed to every ParentFinder, which builds hierarchy, level, member, measure group,
        /// display folder and time functions folder parents through it.
        /// </summary>
        private readonly DimensionTreeNodeSpecifierFactory _idFactory;

        public DimensionTreeNodeLocator(DimensionTreeNodeSpecifierFactory idFactory)
        {
            _idFactory = idFactory;
        }

        /// <summary>
        /// The result runs from the topmost node reached down to the given node. A null node gives
        /// an empty list. When a lookup fails midway, the path starts at the last node that
        /// resolved instead of at the cube. For example, a member with no parent member gives:
        /// cube, dimension, hierarchy (or its display folder), level, member.
        /// </summary>
        public IReadOnlyCollection<IDimensionTreeNodeSpecifier> PathToNode(ICubeDefinition cubeDefinition, IDimensionTreeNodeSpecifier node)
        {
            // Created for each call because it holds the cube definition for that call only.
            var parentFinder = new ParentFinder(cubeDefinition, _idFactory);
            var path = new List<IDimensionTreeNodeSpecifier>();
            // The walk stops when a visit returns null: at the cube, at a search node, or when the
            // cube no longer holds the current item.
            for (var current = node; current != null; current = current.Accept(parentFinder))
            {
                path.Add(current);
            }

            // Nodes were added child first, so reversing puts the root at index 0.
            path.Reverse();
            return path;
        }

        private class ParentFinder : IDimensionTreeNodeVisitor<IDimensionTreeNodeSpecifier>
        {
            private readonly ICubeDefinition _cube;
            private readonly DimensionTreeNodeSpecifierFactory _idFactory;

            public ParentFinder(ICubeDefinition cube, DimensionTreeNodeSpecifierFactory idFactory)
            {
                _cube = cube;
                _idFactory = idFactory;
            }

            /// <summary>
            /// The cube is the root, so returning null ends the walk.
            /// </summary>
            public IDimensionTreeNodeSpecifier Cube(CubeNodeSpecifier node) => null;

            /// <summary>
            /// No lookup is made here, so even a dimension the cube no longer holds still ends at
            /// the cube.
            /// </summary>
            public IDimensionTreeNodeSpecifier Dimension(DimensionNodeSpecifier node) => new CubeNodeSpecifier();

            public IDimensionTreeNodeSpecifier Hierarchy(HierarchyNodeSpecifier node)
            {
                var hierarchy = _cube.GetHierarchy(node.UniqueName);
                if (hierarchy == null)
                {
                    return null;
                }

                var dimension = new DimensionNodeSpecifier(hierarchy.DimensionUniqueName);
                // A null folder is treated as empty, and leading backslashes are dropped, so
                // "\Calendar\Fiscal" becomes "Calendar\Fiscal", the same as a path written without
                // the leading backslash.
                var displayFolder = (hierarchy.DisplayFolder ?? string.Empty).TrimStart('\\');
                // Attribute hierarchies that the cube marks as time hierarchies and that have no
                // folder of their own are placed in a folder named by the localised Attributes
                // label.
                if (displayFolder.IsNullOrEmpty() && hierarchy.HierarchyOrigin == PelvazoHierarchyOrigin.AttributeHierarchy && _cube.IsTimeHierarchy(hierarchy.UniqueName))
                {
                    displayFolder = TreeViewText.Label_Attributes;
                }

                return InFolder(dimension, displayFolder, DisplayFolderType.Hierarchies);
            }

            /// <summary>
            /// An attribute node is accepted as a hierarchy node and resolved by the same lookup.
            /// </summary>
            public IDimensionTreeNodeSpecifier DimensionAttribute(DimensionAttributeNodeSpecifier node) => Hierarchy(node);

            /// <summary>
            /// A level sits directly under its hierarchy node, not under the hierarchy's display
            /// folder. A missing level or a missing hierarchy ends the walk.
            /// </summary>
            public IDimensionTreeNodeSpecifier Level(LevelNodeSpecifier node) =>
                _cube.GetLevel(node.UniqueName) is { } level ? HierarchyOf(level.HierarchyUniqueName) : null;

            public IDimensionTreeNodeSpecifier Member(MemberNodeSpecifier node) => MemberParent(_cube.GetMember(node.UniqueName));

            public IDimensionTreeNodeSpecifier Measure(MeasureNodeSpecifier node) => MeasureParent(_cube.GetMeasure(node.UniqueName));

            /// <summary>
            /// The resource id is tried as a measure first, then as a member. If it is neither,
            /// MemberParent receives null and the walk ends.
            /// </summary>
            public IDimensionTreeNodeSpecifier PelvazoCalculatedMember(PelvazoCalculatedMemberNodeSpecifier node)
            {
                var uniqueName = node.ResourceId.ToString();
                return _cube.GetMeasure(uniqueName) is { } measure ? MeasureParent(measure) : MemberParent(_cube.GetMember(uniqueName));
            }

            public IDimensionTreeNodeSpecifier PelvazoNamedSet(PelvazoNamedSetNodeSpecifier node) => NamedSetParent(_cube.GetNamedSet(node.ResourceId.ToString()));

            public IDimensionTreeNodeSpecifier NamedSet(NamedSetNodeSpecifier node) => NamedSetParent(_cube.GetNamedSet(node.UniqueName));

            /// <summary>
            /// No cube lookup is made here: "A\B\C" climbs to folder "A\B" with the same tree
            /// parent and folder type, while "A" (no backslash) climbs to the tree parent itself.
            /// </summary>
            public IDimensionTreeNodeSpecifier DisplayFolder(DisplayFolderNodeSpecifier node)
            {
                var lastSeparator = node.FolderPath.LastIndexOf('\\');
                return lastSeparator < 0
                    ? node.FolderTreeParent
                    : _idFactory.DisplayFolder(node.FolderTreeParent, node.FolderPath.Substring(0, lastSeparator), node.FolderType);
            }

            /// <summary>
            /// Every measure group sits under the Measures dimension.
            /// </summary>
            public IDimensionTreeNodeSpecifier MeasureGroup(MeasureGroupNodeSpecifier node) => new DimensionNodeSpecifier(MeasuresUniqueName);

            /// <summary>
            /// The properties folder's parent is the level node, rebuilt from the cube; the walk
            /// ends if the level is gone.
            /// </summary>
            public IDimensionTreeNodeSpecifier MemberPropertiesFolder(MemberPropertiesFolderNodeSpecifier node) =>
                _cube.GetLevel(node.LevelUniqueName) is { } level ? _idFactory.Level(level) : null;

            /// <summary>
            /// Built directly from the level name without a lookup, so this step always succeeds.
            /// </summary>
            public IDimensionTreeNodeSpecifier MemberProperty(MemberPropertyNodeSpecifier node) => new MemberPropertiesFolderNodeSpecifier(node.LevelUniqueName);

            /// <summary>
            /// Guid.Empty marks the root time functions folder, whose parent is the hierarchy. Any
            /// other folder climbs straight to that root in one step, whatever its depth.
            /// </summary>
            public IDimensionTreeNodeSpecifier TimeFunctionsFolder(TimeFunctionsFolderNodeSpecifier node) =>
                node.FolderId == Guid.Empty ? HierarchyOf(node.HierarchyUniqueName) : _idFactory.TimeFunctionsFolder(node.HierarchyUniqueName, Guid.Empty);

            public IDimensionTreeNodeSpecifier TimeFunction(TimeFunctionNodeSpecifier node) => _idFactory.TimeFunctionsFolder(node.HierarchyUniqueName, Guid.Empty);

            /// <summary>
            /// A search node has no parent, so it starts its own one-node path.
            /// </summary>
            public IDimensionTreeNodeSpecifier Search(SearchNodeSpecifier node) => null;

            private IDimensionTreeNodeSpecifier HierarchyOf(string hierarchyUniqueName) =>
                _cube.GetHierarchy(hierarchyUniqueName) is { } hierarchy ? _idFactory.Hierarchy(hierarchy) : null;

            private IDimensionTreeNodeSpecifier MemberParent(IPelvazoMember member)
            {
                if (member == null)
                {
                    return null;
                }

                // The parent member is used only when its name is set and the cube still holds it.
                // When the named parent is missing, the member falls back to its level or
                // hierarchy instead of ending the walk.
                if (member.ParentUniqueName.IsNotEmpty() && _cube.GetMember(member.ParentUniqueName) is { } parent)
                {
                    return _idFactory.Member(parent);
                }

                // Calculated members are listed beside the hierarchy's levels; others at the top of their level.
                return member.IsCalculated
                    ? HierarchyOf(member.Hierarchy)
                    : _cube.GetLevel(member.Hierarchy, member.LNum) is { } level ? _idFactory.Level(level) : null;
            }

            private IDimensionTreeNodeSpecifier MeasureParent(IPelvazoMeasure measure)
            {
                if (measure == null)
                {
                    return null;
                }

                // A measure with no measure group sits directly under the Measures dimension.
                var parent = measure.MeasureGroup.IsNullOrEmpty()
                    ? new DimensionNodeSpecifier(MeasuresUniqueName)
                    : _idFactory.MeasureGroup(measure.MeasureGroup);
                return InFolder(parent, measure.DisplayFolder, DisplayFolderType.Measures);
            }

            private IDimensionTreeNodeSpecifier NamedSetParent(IPelvazoNamedSet namedSet)
            {
                if (namedSet == null)
                {
                    return null;
                }

                // Sets on the Measures dimension go into a Measures-type folder under that
                // dimension. Other sets use a sets-and-calculated-measures folder under their
                // hierarchy, and the walk ends if the hierarchy is gone.
                return namedSet.Hierarchy == MeasuresUniqueName
                    ? InFolder(new DimensionNodeSpecifier(MeasuresUniqueName), namedSet.DisplayFolderPath, DisplayFolderType.Measures)
                    : HierarchyOf(namedSet.Hierarchy) is { } hierarchy
                        ? InFolder(hierarchy, namedSet.DisplayFolderPath, DisplayFolderType.SetsAndCalculatedMeasures)
                        : null;
            }

            /// <summary>
            /// The whole folder path goes into one display folder node; the DisplayFolder visit
            /// then peels off its segments one at a time. Unlike the Hierarchy visit, no leading
            /// backslash is trimmed here.
            /// </summary>
            private IDimensionTreeNodeSpecifier InFolder(IDimensionTreeNodeSpecifier parent, string displayFolder, DisplayFolderType type) =>
                displayFolder.IsNotEmpty() ? _idFactory.DisplayFolder(parent, displayFolder, type) : parent;
        }
    }
}

/*
 * Builds a tree of schema remap nodes from the schema objects found in the resources of one
 * connection. Every resource that is a schema object container yields its objects, a visitor
 * factory turns each object into a representative node, and equal nodes are folded together with
 * MergeWith. The distinct nodes are then sorted and attached under a hidden root, inserting cube
 * ancestors as needed. The root's children become the top level of the returned tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.MissingMembers.Replacers;
using GarmeFen.Resources.Slicers;
using Pelvazo.Exceptions;
using Pelvazo.Collections;
using GarmeFen.Resources.CellSets;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Attributes;

namespace GarmeFen.Resources.MissingMembers
{
    public class SchemaRemapTreeBuilder : ISchemaRemapTreeBuilder
    {
        private readonly Pelvazo.Query.CubeModel.ICubeDefinition _cubeDef;
        private readonly ImportExport.IConnectionResourceProvider _resourceProvider;
        private readonly RepresentativeSchemaNodeFactory _representativeFactory;
        private readonly Pelvazo.Query.ConnectionKey _connectionKey;

        public SchemaRemapTreeBuilder([NotNull] Pelvazo.Query.ConnectionKey connectionKey,[NotNull] Pelvazo.Query.CubeModel.ICubeDefinition cubeDef, [NotNull] ImportExport.IConnectionResourceProvider resourceProvider)
        {
            if (connectionKey == null)
                throw new ArgumentNullException(nameof(connectionKey));
            if (cubeDef == null)
                throw new ArgumentNullException(nameof(cubeDef));
            if (resourceProvider == null)
                throw new ArgumentNullException(nameof(resourceProvider));

            _connectionKey = connectionKey;
            _cubeDef = cubeDef;
            _resourceProvider = resourceProvider;
            _representativeFactory = new RepresentativeSchemaNodeFactory();
        }

        public SchemaRemapTree BuildTree()
        {
            var representativeSchemaNodes = BuildRepresentativeSchemaNodesFromResourceSchemaObjects();
            // With no nodes the hierarchy step is skipped, and the tree gets an empty top level.
            var root = representativeSchemaNodes.Any()
                ? Hierarchize(representativeSchemaNodes)
                : Enumerable.Empty<SchemaRemapNode>();
            return new SchemaRemapTree(root);
        }
        protected virtual HashSet<SchemaRemapNode> BuildRepresentativeSchemaNodesFromResourceSchemaObjects()
        {
            // Grouping uses the nodes' own equality, so objects that produce equal representatives
            // from any resource collapse into one node merged from all of them. A new
            // RemappableSchemaObjectFactory is created for each container.
            return _resourceProvider.GetResources(_connectionKey).OfType<ISchemaObjectContainer>()
                .SelectMany(c => c.GetSchemaObjects(_connectionKey, new GarmeFen.Resources.SchemaRemapping.RemappableSchemaObjectFactory()))
                .Select(RepresentativeSchemaNode)
                .GroupBy(n => n, n => n)
                .Select(g => g.Aggregate((n1, n2) => n1.MergeWith(n2)))
                .ToHashSet();
        }

        private SchemaRemapNode RepresentativeSchemaNode(IRemappableSchemaObject schemaObject)
        {
            return schemaObject.Accept(_representativeFactory);
        }

        private static IEnumerable<SchemaRemapNode> Hierarchize(IEnumerable<SchemaRemapNode> nodes)
        {
            List<SchemaRemapNode> sortedNodes = nodes.OrderBy(n => n).ToList();
            RootNode root = new RootNode();
            // parent tracks the node grafted last. For each next sorted node the loop climbs
            // through Parent until it reaches a node that accepts the next one as a child. The
            // root accepts every node, so the climb stops there at the latest.
            SchemaRemapNode parent = root;
            foreach (var child in sortedNodes)
            {
                while (!parent.IsParentOf(child))
                {
                    parent = parent.Parent;
                }
                // Graft returns the node it attached, so the next sorted node is first tested as a
                // child of this one.
                parent = Graft(child, parent);
            }
            return root.Children;
        }

        private static SchemaRemapNode Graft(SchemaRemapNode child, SchemaRemapNode parent)
        {
            // The recursion first grafts the child's cube ancestors. It climbs CubeParent until it
            // reaches null or a node that parent does not accept, then adds each ancestor on the
            // way back down. For example, take parent = root and child C, whose CubeParent is B,
            // whose CubeParent is A, whose CubeParent is null. Then A is added under root, B under
            // A and C under B, and C is returned.
            if (child == null || !parent.IsParentOf(child))
                return parent;
            parent = Graft(child.CubeParent, parent);
            parent.Add(child);
            return child;
        }

        protected ICubeDefinition CubeDef => _cubeDef;

        /// <summary>
        /// Invisible top of the tree. It has empty captions, no cube parent and no mapping, clears
        /// nothing and refuses mapping or removal requests. Because IsParentOf always returns true,
        /// any node can hang under it.
        /// </summary>
        private class RootNode : SchemaRemapNode
        {
            public override string OriginalCaption => string.Empty;
            public override string OriginalDescription => string.Empty;
            public override SchemaRemapNode CubeParent => null;
            public override MissingMemberType NodeType => MissingMemberType.None;
            public override bool OriginalExistsInCube(ICubeDefinition cubeDef) => false;
            public override bool MappedExistsInCube(ICubeDefinition cubeDef) => false;
            public override bool IsParentOf(SchemaRemapNode other) => true;
            protected override string ComparisonString => string.Empty;
            public override bool IsMapped => false;
            public override IReadOnlyList<SchemaRemapNode> ClearMapping() => new List<SchemaRemapNode>();

            protected override IReadOnlyList<SchemaRemapNode> ClearImplicitMapping() => new List<SchemaRemapNode>();

            public override bool ApplyMappingTo(IRemappableSchemaObject schemaObject, ICubeDefinition cubeDef) => false;
            public override bool ApplyRemoveTo(IRemappableSchemaObject schemaObject) => false;
        }
    }
}

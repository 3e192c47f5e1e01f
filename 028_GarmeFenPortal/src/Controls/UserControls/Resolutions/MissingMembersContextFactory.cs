/*
 * Builds per-connection trees of schema objects that resources reference but their cubes may lack.
 * It lets a client map or clear replacements one node at a time, then applies or discards those
 * choices across all referenced resources. The factory only injects the query and action services
 * into a new MissingMembersContext for each missing-members provider. The context keeps a schema
 * remap forest keyed by connection. BuildMissingMembers fetches a tree per queryable connection.
 * MapMember and ClearMapping edit nodes in that forest and return client nodes. The three bulk
 * operations run resource actions through the action applicator. Applying mappings or removing all
 * missing objects clears the forest afterwards, while removing broken formatting only prunes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.TreeViews.DimensionTrees;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using GarmeFen.Portal.Models.DimensionTree;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.ImportExport;
using GarmeFen.Resources.MissingMembers;
using GarmeFen.Resources.Resolutions;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.UI.DimensionTree;
using GarmeFen.Core.Caching;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.Connections;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Portal.Controls.UserControls.Resolutions
{
    /// <summary>
    /// Helper class for the creation of resource missing members contexts.
    /// </summary>
    public class MissingMembersContextFactory
    {
        private readonly ICanQueryService _canQueryService;
        private readonly IResourceActionApplicator _actionApplicator;

        public MissingMembersContextFactory(
            ICanQueryService canQueryService,
            IResourceActionApplicator actionApplicator)
        {
            _canQueryService = canQueryService;
            _actionApplicator = actionApplicator;
        }

        /// <summary>
        /// Each call returns a new context, which takes its own snapshot of the provider's
        /// references.
        /// </summary>
        public MissingMembersContext CreateContext(IMissingMembersProvider missingMemberProvider)
        {
            return new MissingMembersContext(missingMemberProvider, _canQueryService, _actionApplicator);
        }
    }

    /// <summary>
    /// Session state for one provider: its remap forest, a list of its references, its progress
    /// tracker, and its connections, read through the provider itself.
    /// </summary>
    public class MissingMembersContext
    {
        private readonly ISchemaRemapForest _schemaRemapForest;
        private readonly List<IResourceReference> _references;
        private readonly IConnectionResourceProvider _connectionResourceProvider;
        private readonly IMissingMembersProgressTracker _progressTracker;
        private readonly SchemaRemapper _schemaRemapper;
        private readonly ICanQueryService _canQueryService;
        private readonly IResourceActionApplicator _actionApplicator;

        public MissingMembersContext(
            IMissingMembersProvider missingMemberProvider,
            ICanQueryService canQueryService,
            IResourceActionApplicator actionApplicator)
        {
            _canQueryService = canQueryService;
            _actionApplicator = actionApplicator;
            _schemaRemapForest = missingMemberProvider.SchemaRemapForest;
            // ToList fixes the reference set once, so every later bulk action is applied to the
            // same resources.
            _references = missingMemberProvider.References.ToList();
            // The missing-members provider doubles as the source of cube connections.
            _connectionResourceProvider = missingMemberProvider;
            _progressTracker = missingMemberProvider.ProgressTracker;
            _schemaRemapper = new SchemaRemapper();
        }

        /// <summary>
        /// Connections that fail CanQuery are left out of the lists. The warning flag reports
        /// whether any of them is a non-inherited connection.
        /// </summary>
        public MissingMembersResult BuildMissingMembers()
        {
            return new MissingMembersResult
            {
                MissingMembersLists = MissingSchemaObjects(),
                ShowConnectionSkippedWarning = ShowConnectionSkippedWarning
            };
        }

        /// <summary>
        /// Turns the dropped dimension tree nodes into query parts and uses only the first one as
        /// the mapping destination for the node. It returns the client nodes produced by the remap.
        /// </summary>
        public IEnumerable<MissingMemberTreeNode> MapMember(
            DimensionTreeConnectionInfo connectionInfo,
            MissingMemberTreeNode node,
            TabDropInfo dropInfo)
        {
            var connection = FindConnection(connectionInfo);
            var part = CreateQueryPartFactory(connection).GetQueryParts(new QueryPartDropInfo
            {
                DimensionTreeNodes = dropInfo.DimensionTreeNodes
            }).First();
            // node.Id holds the Guid string written by ClientTreeNode, so parsing it recovers the
            // forest node id. A non-Guid string throws FormatException.
            var id = new Guid(node.Id);
            return MapSchemaObject(connection.Key(), id, part, CubeDefinitionFactory.GetCubeDef(connection));
        }

        private static IQueryPartFactory CreateQueryPartFactory(ICubeConnectionInfo connection)
        {
            return new QueryPartFactory(CurrentUserResourceService.Static, connection);
        }
        
        public IEnumerable<MissingMemberTreeNode> ClearMapping(DimensionTreeConnectionInfo connectionInfo, MissingMemberTreeNode node)
        {
            var connection = FindConnection(connectionInfo);
            var cubeDef = CubeDefinitionFactory.GetCubeDef(connection);
            var id = new Guid(node.Id);
            return ClearSchemaObjectMapping(connection.Key(), id, cubeDef);
        }

        private ICubeConnectionInfo FindConnection(DimensionTreeConnectionInfo connectionInfo)
        {
            // Returns the first connection that matches the client's connection info, or null when
            // none does.
            return _connectionResourceProvider.Connections.FirstOrDefault(connectionInfo.Matches);
        }

        /// <summary>
        /// Actions run in this order: remap schema objects, mark external query parts for
        /// dimensionality refresh, then populate dimensionality. Clearing the forest afterwards
        /// means later tree lookups go through GetOrBuildTree again.
        /// </summary>
        public void ApplyMemberMappings()
        {
            _progressTracker.SetProgressMessage(ImportText.Message_ApplyingMissingMemberMappings);
            _actionApplicator.ApplyActionsAsSystem(_references,
                _progressTracker,
                new RemapSchemaObjectsAction(
                    _schemaRemapForest, _connectionResourceProvider),
                MarkExternalQueryPartsForDimensionalityRefreshAction.Instance,
                PopulateDimensionalityAction.Instance);

            _schemaRemapForest.Clear();
        }

        /// <summary>
        /// Only queryable connections with at least one schema node yield a list, each tagged with
        /// its client connection info and cube name.
        /// </summary>
        private IEnumerable<ClientCubeMissingMembers> MissingSchemaObjects()
            => ValidatedConnections
                .Where(c => GetSchemaNodesForConnection(c).Any())
                .Select(c => new ClientCubeMissingMembers(
                    BuildMissingMemberTreeNodes(c), DimensionTreeHelper.DimensionTreeConnectionInfo(c), c.CubeName))
                .ToList();

        private IEnumerable<MissingMemberTreeNode> BuildMissingMemberTreeNodes(ICubeConnectionInfo connection)
        {
            var cubeDef = CubeDefinitionFactory.GetCubeDef(connection);
            // Client nodes are sorted by missing node type, then by original name.
            return BuildVisibleTreeNodes(GetSchemaNodesForConnection(connection), cubeDef)
                .OrderBy(n => n.MissingNodeType)
                .ThenBy(n => n.OriginalName)
                .ToList();
        }

        private IEnumerable<SchemaRemapNode> GetSchemaNodesForConnection(ICubeConnectionInfo connection)
        {
            // The tree is looked up by connection key, with a builder supplied for that key and
            // its cube definition. Pre-order flattening lists each parent before its children.
            return _schemaRemapForest.GetOrBuildTree(connection.Key(),
                    new MissingSchemaRemapTreeBuilder(connection.Key(), CubeDefinitionFactory.GetCubeDef(connection), _connectionResourceProvider))
                .PreOrderTree();
        }

        private IEnumerable<MissingMemberTreeNode> MapSchemaObject(
            ConnectionKey connectionKey,
            Guid nodeId,
            IQueryPart destinationPart,
            ICubeDefinition cubeDef)
        {
            // Looks up the node in this connection's tree, remaps it onto the destination part,
            // and renders the nodes the remapper returns.
            var node = _schemaRemapForest.GetNodeById(connectionKey, nodeId);
            var schemaNodes = _schemaRemapper.Remap(node, destinationPart, cubeDef);
            return BuildVisibleTreeNodes(schemaNodes, cubeDef);
        }

        private IEnumerable<MissingMemberTreeNode> ClearSchemaObjectMapping(ConnectionKey connectionKey, 
            Guid nodeId, ICubeDefinition cubeDef)
        {
            var node = _schemaRemapForest.GetNodeById(connectionKey, nodeId);
            var schemaNodes = _schemaRemapper.ClearMapping(node);
            return BuildVisibleTreeNodes(schemaNodes, cubeDef);
        }
        
        /// <summary>
        /// Existence is checked against the original schema object, which ClientTreeNode uses to
        /// choose default names.
        /// </summary>
        private static IEnumerable<MissingMemberTreeNode> BuildVisibleTreeNodes(IEnumerable<SchemaRemapNode> schemaNodes, ICubeDefinition cubeDef)
            => schemaNodes.Select(m => ClientTreeNode(m, m.OriginalExistsInCube(cubeDef)));

        private static MissingMemberTreeNode ClientTreeNode(SchemaRemapNode schemaNode, bool existsInCube)
        {
            // Only mapped nodes can be removed, and ParentId is null for a root node.
            var treeNode = new MissingMemberTreeNode
            {
                Id = schemaNode.Id.ToString(),
                ParentId = schemaNode.Parent?.Id,
                OriginalName = schemaNode.OriginalCaption,
                OriginalDescription = schemaNode.OriginalDescription,
                NewName = schemaNode.MappedCaption ?? (existsInCube ? schemaNode.OriginalCaption : null),
                NewDescription = schemaNode.MappedDescription ?? (existsInCube ? schemaNode.OriginalDescription : null),
                MissingNodeType = schemaNode.NodeType,
                CanRemove = schemaNode.IsMapped,
                Usage = schemaNode.Usage
            };
            return treeNode;
        }

        /// <summary>
        /// After the removal action runs, nodes whose usage is exactly Formatting and which are
        /// unmapped are pruned. The Formatting flag is then stripped from the remaining unmapped
        /// nodes. An unmapped node used for Formatting plus another usage therefore survives
        /// pruning, because its usage is not equal to Formatting alone, but it loses the Formatting
        /// flag.
        /// </summary>
        public void RemoveBrokenFormatting()
        {
            _progressTracker.SetProgressMessage(ImportText.Message_RemovingBrokenFormatting);
            
            _actionApplicator.ApplyActionsAsSystem(
                _references,
                _progressTracker,
                new RemoveBrokenFormattingAction(_schemaRemapForest,
                    _connectionResourceProvider));
            
            _schemaRemapForest.PruneTrees(IsUnmappedFormattingNode);
            RemoveLayoutUsageFlagFromUnmappedNodes();
        }

        private void RemoveLayoutUsageFlagFromUnmappedNodes()
        {
            // Walks every tree in the forest in pre-order and touches only unmapped nodes.
            _schemaRemapForest.RemapTrees
                .SelectMany(tree => tree.Value.PreOrderTree())
                .Where(n => !n.IsMapped)
                .ForEach(node => node.RemoveUsage(SchemaObjectUsages.Formatting));
        }

        private static bool IsUnmappedFormattingNode(SchemaRemapNode node)
            => node.Usage == SchemaObjectUsages.Formatting && !node.IsMapped;

        public void RemoveAllMissingObjects()
        {
            _progressTracker.SetProgressMessage(ImportText.Message_RemovingMissingObjects);
            _actionApplicator.ApplyActionsAsSystem(_references, _progressTracker,
                new RemoveAllMissingObjectsAction(_schemaRemapForest, _connectionResourceProvider));
            // Clearing drops every tree, so stale nodes are not shown after the objects are
            // removed.
            _schemaRemapForest.Clear();
        }

        /// <summary>
        /// Connections that the query service reports as queryable; the others are skipped when
        /// building lists.
        /// </summary>
        private IEnumerable<ICubeConnectionInfo> ValidatedConnections
            => _connectionResourceProvider.Connections.Where(c => _canQueryService.CanQuery(c));
        
        /// <summary>
        /// Inherited connections that cannot be queried are skipped silently, without raising the
        /// warning.
        /// </summary>
        private bool ShowConnectionSkippedWarning
            => _connectionResourceProvider.Connections.Any(c => !_canQueryService.CanQuery(c) && c is not IInheritedCubeConnectionInfo);

        /// <summary>
        /// Bulk removal action that narrows the base node set to nodes whose mapped target is not
        /// in that connection's cube. It then applies each node's removal to the matching schema
        /// object and returns what ApplyRemoveTo reports.
        /// </summary>
        private class RemoveAllMissingObjectsAction : SchemaObjectsAction
        {
            public RemoveAllMissingObjectsAction([NotNull] ISchemaRemapForest schemaRemapForest, [NotNull] IConnectionResourceProvider connectionResourceProvider)
                : base(schemaRemapForest, connectionResourceProvider)
            {
            }

            protected override IEnumerable<SchemaRemapNode> SchemaRemapNodes(KeyValuePair<ConnectionKey, SchemaRemapTree> tree)
                => base.SchemaRemapNodes(tree).Where(n => !n.MappedExistsInCube(CubeDefinition(tree.Key)));

            protected override bool ApplyAction(SchemaRemapNode remapNode, IRemappableSchemaObject schemaObject, ICubeDefinition cubeDef)
                => remapNode.ApplyRemoveTo(schemaObject);
        }
    }
}

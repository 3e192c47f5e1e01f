using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Presentation.CubeConfiguration;
using GarmeFen.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Models.DimensionTree
{
    public class DimensionTreePresenter
    {
        private readonly IDimensionTreeChildrenFactory childrenFactory;
        private readonly IDimensionTreeNodeFactory nodeFactory;
        private readonly ICubeConfigurationPerspectivesProvider configurationPerspectivesProvider;
        private readonly ICubeModulePerspectivesProvider modulePerspectiveProvider;
        private readonly IDimensionTreeNodeLocator treeNodeLocator;
        private readonly ICubeConnectionInfo connection;

        public DimensionTreePresenter(
            IDimensionTreeChildrenFactory childrenFactory,
            IDimensionTreeNodeFactory nodeFactory,
            ICubeConfigurationPerspectivesProvider configurationPerspectivesProvider,
            ICubeModulePerspectivesProvider modulePerspectiveProvider,
            IDimensionTreeNodeLocator treeNodeLocator,
            ICubeConnectionInfo connection)
        {
            this.childrenFactory = childrenFactory;
            this.nodeFactory = nodeFactory;
            this.configurationPerspectivesProvider = configurationPerspectivesProvider;
            this.modulePerspectiveProvider = modulePerspectiveProvider;
            this.treeNodeLocator = treeNodeLocator;
            this.connection = connection;
        }

        /// <summary>
        /// Changes when either the connection's comparison string or the cube definition's last
        /// update time changes, so it can tell when cached tree data is out of date.
        /// </summary>
        public int ConnectionHash =>
            (connection.ViewComparisonString + CubeDefinitionFactory.GetCubeDef(connection).LastUpdateTime).GetHashCode();

        /// <summary>
        /// Searches for nodes.
        /// </summary>
        /// <param name="searchRoots">Roots of subtree to search. 
        /// Nodes in these subtrees must match search criteria in order to be returned.</param>
        /// <param name="searchText">String to match in cube tree identifiers of nodes to return.</param>
        /// <returns>Nodes in the searched tree which match <paramref name="searchText"/> or have descendants that match <paramref name="searchText"/>.
        /// Subtrees structure is preserved.</returns>
        public IEnumerable<DimensionTreeNode> Search(IEnumerable<IDimensionTreeNodeSpecifier> searchRoots,
            string searchText)
        {
            // With no search roots the whole cube is searched from the root node.
            var nodes = searchRoots.Any() ? 
                searchRoots.Select(s => Search(s, searchText)) :
                RootNodes(searchText);

            return Sort(nodes);
        }


        /// <summary>
        /// Generates full hierarchy from the root to specified node.
        /// </summary>
        /// <param name="node">Node to start with.</param>
        /// <returns>Sequence of nodes, with root as the first element and the specified node as the last element.
        /// Contains only the branch of the tree containing the specified node.</returns>
        public IEnumerable<DimensionTreeNode> ParentNodes(IDimensionTreeNodeSpecifier node)
        {
            return treeNodeLocator.PathToNode(CubeDefinitionFactory.GetCubeDef(connection), node)
                .Select(n => nodeFactory.CreateNode(n)).ToList();
        }

        /// <summary>
        /// Marks the node as populated so the client does not fetch its children again; it is
        /// expanded only when some child matched.
        /// </summary>
        private DimensionTreeNode Search(IDimensionTreeNodeSpecifier parentNodeSpecifier,
            string searchText)
        {
            var parentNode = nodeFactory.CreateNode(parentNodeSpecifier);
            // Materialised so Any below and the later sort do not enumerate the factory twice.
            parentNode.Children = ChildNodes(parentNodeSpecifier, searchText).ToList();
            parentNode.IsPopulated = true;
            parentNode.IsExpanded = parentNode.Children.Any();
            return parentNode;
        }

        /// <summary>
        /// Returns top-level nodes.
        /// </summary>
        public IEnumerable<DimensionTreeNode> RootNodes()
        {
            return Sort(RootNodes(string.Empty));
        }

        /// <summary>
        /// The single root is always expanded, even when nothing matched.
        /// </summary>
        private IEnumerable<DimensionTreeNode> RootNodes(string searchText)
        {
            var cubeNodeSpecifier = new CubeNodeSpecifier();
            var rootNode = nodeFactory.CreateNode(cubeNodeSpecifier);
            rootNode.Children = ChildNodes(rootNode.Id, searchText).ToList();
            rootNode.IsPopulated = true;
            rootNode.IsExpanded = true;

            yield return rootNode;
        }

        /// <summary>
        /// Returns children of the node corresponding to specified descriptor.
        /// </summary>
        /// <param name="nodeId">Node to populate with children.</param>
        /// <returns>Sequence of child nodes.</returns>
        public IEnumerable<DimensionTreeNode> ChildNodes(IDimensionTreeNodeSpecifier nodeId)
        {
            return Sort(ChildNodes(nodeId, string.Empty));
        }

        private IEnumerable<DimensionTreeNode> ChildNodes(IDimensionTreeNodeSpecifier nodeId,
            string searchText)
        {
            return childrenFactory.Children(nodeId, searchText);
        }

        /// <summary>
        /// Sorts every level recursively, replacing each node's Children with a sorted list before
        /// ordering the nodes themselves.
        /// </summary>
        private static IEnumerable<DimensionTreeNode> Sort(IEnumerable<DimensionTreeNode> nodes)
        {
            var list = nodes.ToList();
            list.ForEach(n => n.Children = Sort(n.Children).ToList());
            return list.OrderBy(n => n, new DimensionTreeOrdering());
        }

        public IEnumerable<DimensionTreePerspective> Perspectives()
        {
            // Perspectives from the cube configuration take priority; the module's perspectives
            // are used only when the configuration yields none.
            var perspectives = configurationPerspectivesProvider.Get(connection).NullIfEmpty() ??
                               modulePerspectiveProvider.Get(connection);

            // Missing hidden-object lists become empty arrays so the client can treat them
            // uniformly.
            return perspectives.Select(p => new DimensionTreePerspective
            {
                Id = p.Id,
                Caption = p.Caption,
                HiddenMeasureGroups = p.MeasureGroup ?? new string[0],
                HiddenMeasures = p.Measure ?? new string[0],
                HiddenNamedSets = p.NamedSet ?? new string[0],
                HiddenDimensions = p.Dimension ?? new string[0],
                HiddenHierarchies = p.Hierarchy ?? new string[0]
            });
        }
        
        /// <summary>
        /// The server name is compared after lower-casing, so any casing of the "powerbi" prefix
        /// matches.
        /// </summary>
        public bool IsPowerBICube => connection.StorageEngine == StorageEngine.PowerPivot && connection.Server.ToLower().StartsWith("powerbi");

        /// <summary>
        /// Refreshes the server connection so metadata is read afresh on the next request.
        /// </summary>
        public void ClearCache()
        {
            AmoDataManagerFactory.CreateAmoDataManager(connection).RefreshConnection();
        }
    }
}

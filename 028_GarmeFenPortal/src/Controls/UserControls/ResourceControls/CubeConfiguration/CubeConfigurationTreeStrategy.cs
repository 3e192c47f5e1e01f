using System.Collections.Generic;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controls.TreeViews.DimensionTrees;
using Pelvazo.Web.Core.Controls.TreeViews;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CubeConfiguration
{
    /// <summary>
    /// The dimension tree the cube configuration shows (DimensionTreeCubeStructureProvider): the
    /// objects a perspective hides or shows (measure groups, measures, dimensions, hierarchies,
    /// attributes, named sets, in their display folders), so a hierarchy lists its named sets and no
    /// levels or members.
    /// </summary>
    public class CubeConfigurationTreeStrategy : DimensionTreePopulationStrategy
    {
        public CubeConfigurationTreeStrategy(IDimensionTreeImagePathProvider pathProvider, TreeViewChildLimit treeViewChildLimit)
            : base(pathProvider, treeViewChildLimit)
        {
        }

        protected override IEnumerable<TreeViewNode> FetchHierarchyChildren(DimensionTreeNodeManager nodeRef)
        {
            return BuildNodesOrDisplayFolders(nodeRef, nodeRef.HierarchyUniqueName, string.Empty,
                GetDataManager(nodeRef).GetNamedSets(nodeRef.HierarchyUniqueName), BuildTreeViewNode);
        }
    }
}

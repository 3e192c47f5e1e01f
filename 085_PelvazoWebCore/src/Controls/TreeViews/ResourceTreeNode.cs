namespace Pelvazo.Web.Core.Controls.TreeViews
{
    /// <summary>
    /// A resource explorer's node: the resource it shows (id and type name) besides what every tree node has.
    /// </summary>
    public class ResourceTreeNode : TreeViewNode
    {
        public string ResourceId { get; set; }

        public string ResourceType { get; set; }

        /// <summary>The resource's name in the default culture.</summary>
        public string DefaultCultureName { get; set; }

        public string LocalizedResourceTypeName { get; set; }
    }
}

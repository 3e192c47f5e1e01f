namespace GarmeFen.Portal.Client.DimensionTree
{
    /// <summary>
    /// The dimension tree's tooltips, sent to the browser under their script namespace, read from the embedded DimensionTreeTooltips resources
    /// (manifest name GarmeFen.Portal.Client.DimensionTree.DimensionTreeTooltips.resources; the client script that names the texts is not in the tree).
    /// </summary>
    public class DimensionTreeTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal DimensionTreeTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Client.DimensionTree.DimensionTreeTooltips", typeof(DimensionTreeTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

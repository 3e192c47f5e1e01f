namespace GarmeFen.Portal.Client.ResourceExplorer
{
    /// <summary>
    /// The resource explorer's tooltips, sent to the browser under their script namespace, read from the embedded ResourceExplorerTooltips resources
    /// (manifest name GarmeFen.Portal.Client.ResourceExplorer.ResourceExplorerTooltips.resources; the client script that names the texts is not in the tree).
    /// </summary>
    public class ResourceExplorerTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ResourceExplorerTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Client.ResourceExplorer.ResourceExplorerTooltips", typeof(ResourceExplorerTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

namespace GarmeFen.Portal.Client.TemplateExplorer
{
    /// <summary>
    /// The template explorer's tooltips, sent to the browser under their script namespace, read from the embedded TemplateExplorerTooltips resources
    /// (manifest name GarmeFen.Portal.Client.TemplateExplorer.TemplateExplorerTooltips.resources; the client script that names the texts is not in the tree).
    /// </summary>
    public class TemplateExplorerTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal TemplateExplorerTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Client.TemplateExplorer.TemplateExplorerTooltips", typeof(TemplateExplorerTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

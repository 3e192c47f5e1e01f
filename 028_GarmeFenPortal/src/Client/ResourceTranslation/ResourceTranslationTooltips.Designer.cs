namespace GarmeFen.Portal.Client.ResourceTranslation
{
    /// <summary>
    /// The resource translation page's tooltips, sent to the browser under their script namespace, read from the embedded ResourceTranslationTooltips resources
    /// (manifest name GarmeFen.Portal.Client.ResourceTranslation.ResourceTranslationTooltips.resources; the client script that names the texts is not in the tree).
    /// </summary>
    public class ResourceTranslationTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ResourceTranslationTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Client.ResourceTranslation.ResourceTranslationTooltips", typeof(ResourceTranslationTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

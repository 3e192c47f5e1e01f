namespace GarmeFen.Portal.Models.Admin
{
    /// <summary>
    /// The administration (initialization) page's tooltips, sent to the browser as texts and as tooltips, read from the embedded InitializationTooltips resources
    /// (manifest name GarmeFen.Portal.Models.Admin.InitializationTooltips.resources; written for the names the part reads).
    /// </summary>
    public class InitializationTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal InitializationTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Models.Admin.InitializationTooltips", typeof(InitializationTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

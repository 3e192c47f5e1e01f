namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    /// <summary>
    /// The resource controls' tooltips, sent to the browser as texts and as tooltips, read from the embedded ResourceControlTooltips resources
    /// (manifest name GarmeFen.Portal.Controls.UserControls.ResourceControls.ResourceControlTooltips.resources; written for the names the part reads).
    /// </summary>
    public class ResourceControlTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ResourceControlTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceControls.ResourceControlTooltips", typeof(ResourceControlTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

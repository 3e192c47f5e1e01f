namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    /// <summary>
    /// The copilot panel's tooltips, sent to the browser under their script namespace, read from the embedded CopilotTooltips resources
    /// (manifest name GarmeFen.Portal.Controls.UserControls.ResourceControls.CopilotTooltips.resources; the client script that names the texts is not in the tree).
    /// </summary>
    public class CopilotTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal CopilotTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceControls.CopilotTooltips", typeof(CopilotTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's pipeline preview pane tooltips, sent to the browser under their script key, read from the embedded PipelinePreviewPaneTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.PipelinePreviewPaneTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class PipelinePreviewPaneTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal PipelinePreviewPaneTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.PipelinePreviewPaneTooltips", typeof(PipelinePreviewPaneTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

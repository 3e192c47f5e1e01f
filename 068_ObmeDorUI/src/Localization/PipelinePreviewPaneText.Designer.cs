namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// The modeller's pipeline preview pane texts, sent to the browser as a client text collection, read from the embedded PipelinePreviewPaneText resources (manifest name ObmeDor.UI.Localization.PipelinePreviewPaneText.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class PipelinePreviewPaneText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal PipelinePreviewPaneText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.PipelinePreviewPaneText", typeof(PipelinePreviewPaneText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

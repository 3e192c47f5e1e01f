namespace ObmeDor.UI.Client.PipelineResource.TaskPane
{
    /// <summary>
    /// The modeller's pipeline task pane tooltips, sent to the browser under their script key, read from the embedded PipelineTaskPaneTooltips resources (manifest name ObmeDor.UI.Client.PipelineResource.TaskPane.PipelineTaskPaneTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class PipelineTaskPaneTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal PipelineTaskPaneTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Client.PipelineResource.TaskPane.PipelineTaskPaneTooltips", typeof(PipelineTaskPaneTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

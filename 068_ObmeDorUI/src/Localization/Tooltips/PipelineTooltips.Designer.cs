namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's pipeline tooltips, sent to the browser under their script key, read from the embedded PipelineTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.PipelineTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class PipelineTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal PipelineTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.PipelineTooltips", typeof(PipelineTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

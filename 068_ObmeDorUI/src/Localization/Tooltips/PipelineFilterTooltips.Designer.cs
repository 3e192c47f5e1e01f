namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's pipeline filter tooltips, sent to the browser under their script key, read from the embedded PipelineFilterTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.PipelineFilterTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class PipelineFilterTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal PipelineFilterTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.PipelineFilterTooltips", typeof(PipelineFilterTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

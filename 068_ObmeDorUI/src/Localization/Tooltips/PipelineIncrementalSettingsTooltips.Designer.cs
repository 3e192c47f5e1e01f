namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's pipeline incremental settings tooltips, sent to the browser under their script key, read from the embedded PipelineIncrementalSettingsTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.PipelineIncrementalSettingsTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class PipelineIncrementalSettingsTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal PipelineIncrementalSettingsTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.PipelineIncrementalSettingsTooltips", typeof(PipelineIncrementalSettingsTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

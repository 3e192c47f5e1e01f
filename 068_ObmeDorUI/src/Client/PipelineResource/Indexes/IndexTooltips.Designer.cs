namespace ObmeDor.UI.Client.PipelineResource.Indexes
{
    /// <summary>
    /// The modeller's index tooltips, sent to the browser under their script key, read from the embedded IndexTooltips resources (manifest name ObmeDor.UI.Client.PipelineResource.Indexes.IndexTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class IndexTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal IndexTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Client.PipelineResource.Indexes.IndexTooltips", typeof(IndexTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

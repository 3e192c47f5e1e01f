namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's data source preview pane tooltips, sent to the browser under their script key, read from the embedded DataSourcePreviewPaneTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.DataSourcePreviewPaneTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class DataSourcePreviewPaneTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal DataSourcePreviewPaneTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.DataSourcePreviewPaneTooltips", typeof(DataSourcePreviewPaneTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

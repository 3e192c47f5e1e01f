namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// The modeller's data source preview pane texts, sent to the browser as a client text collection, read from the embedded DataSourcePreviewPaneText resources (manifest name ObmeDor.UI.Localization.DataSourcePreviewPaneText.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class DataSourcePreviewPaneText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal DataSourcePreviewPaneText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.DataSourcePreviewPaneText", typeof(DataSourcePreviewPaneText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

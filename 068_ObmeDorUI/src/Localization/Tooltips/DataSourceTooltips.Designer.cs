namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's data source tooltips, sent to the browser under their script key, read from the embedded DataSourceTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.DataSourceTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class DataSourceTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal DataSourceTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.DataSourceTooltips", typeof(DataSourceTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

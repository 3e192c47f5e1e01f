namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's cx migration tooltips, sent to the browser under their script key, read from the embedded CxMigrationTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.CxMigrationTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class CxMigrationTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal CxMigrationTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.CxMigrationTooltips", typeof(CxMigrationTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's preview tooltips, sent to the browser under their script key, read from the embedded PreviewTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.PreviewTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class PreviewTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal PreviewTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.PreviewTooltips", typeof(PreviewTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

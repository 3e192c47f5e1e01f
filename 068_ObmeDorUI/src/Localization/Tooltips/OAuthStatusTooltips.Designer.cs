namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's oauth status tooltips, sent to the browser under their script key, read from the embedded OAuthStatusTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.OAuthStatusTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class OAuthStatusTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal OAuthStatusTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.OAuthStatusTooltips", typeof(OAuthStatusTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

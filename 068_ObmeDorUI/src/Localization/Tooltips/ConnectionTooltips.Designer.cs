namespace ObmeDor.UI.Localization.Tooltips
{
    /// <summary>
    /// The modeller's connection tooltips, sent to the browser under their script key, read from the embedded ConnectionTooltips resources (manifest name ObmeDor.UI.Localization.Tooltips.ConnectionTooltips.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class ConnectionTooltips
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ConnectionTooltips()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.Tooltips.ConnectionTooltips", typeof(ConnectionTooltips).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

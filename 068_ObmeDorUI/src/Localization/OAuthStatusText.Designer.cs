namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// The modeller's oauth status texts, sent to the browser as a client text collection, read from the embedded OAuthStatusText resources (manifest name ObmeDor.UI.Localization.OAuthStatusText.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class OAuthStatusText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal OAuthStatusText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.OAuthStatusText", typeof(OAuthStatusText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

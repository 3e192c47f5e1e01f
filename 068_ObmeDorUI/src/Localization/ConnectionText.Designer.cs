namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// The modeller's connection texts, sent to the browser as a client text collection, read from the embedded ConnectionText resources (manifest name ObmeDor.UI.Localization.ConnectionText.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class ConnectionText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ConnectionText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.ConnectionText", typeof(ConnectionText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// The modeller's preview texts, sent to the browser as a client text collection, read from the embedded PreviewText resources (manifest name ObmeDor.UI.Localization.PreviewText.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class PreviewText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal PreviewText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.PreviewText", typeof(PreviewText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// The modeller's folder selector texts, sent to the browser as a client text collection, read from the embedded FolderSelectorText resources (manifest name ObmeDor.UI.Localization.FolderSelectorText.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class FolderSelectorText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal FolderSelectorText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.FolderSelectorText", typeof(FolderSelectorText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}

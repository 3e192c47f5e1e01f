namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// The modeller's validation texts, sent to the browser as a client text collection, read from the embedded ValidationText resources (manifest name ObmeDor.UI.Localization.ValidationText.resources;
    /// the client script that names the texts is not in the tree).
    /// </summary>
    public class ValidationText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ValidationText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.ValidationText", typeof(ValidationText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
